using System.CodeDom.Compiler;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views 
{
    [XamlFilePath("Views/AddressSelectionPage.xaml")]
    public class AddressSelectionPage : BaseContentPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")] private InputField _inputField;

        public AddressSelectionPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _inputField.SetFocus();
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(AddressSelectionPage));
            _inputField = this.FindByName<InputField>("_inputField");
        }
    }
}
