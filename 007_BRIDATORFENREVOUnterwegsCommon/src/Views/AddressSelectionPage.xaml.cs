using System.CodeDom.Compiler;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views 
{
    public partial class AddressSelectionPage : BaseContentPage
    {
        public AddressSelectionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _inputField.SetFocus();
        }
    }
}
