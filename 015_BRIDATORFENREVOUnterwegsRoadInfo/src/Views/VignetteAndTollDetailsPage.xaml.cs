using System;
using System.CodeDom.Compiler;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.Views
{
    /// <summary>
    /// Vignette and toll details page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VignetteAndTollDetailsPage : BaseContentPage
    {
        public VignetteAndTollDetailsPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each handler selects bridator own button and clears the other, so after any click exactly one
        /// weight class is selected.
        /// </summary>
        private void BtnOver35t_Clicked(object sender, EventArgs e)
        {
            BtnOver35t.IsSelected = true;
            BtnUnder35t.IsSelected = false;
        }

        private void BtnUnder35t_Clicked(object sender, EventArgs e)
        {
            BtnUnder35t.IsSelected = true;
            BtnOver35t.IsSelected = false;
        }
    }
}
