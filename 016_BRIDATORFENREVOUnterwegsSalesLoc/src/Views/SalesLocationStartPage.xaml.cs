namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Views
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Views;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Start page for the sales location module.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalesLocationStartPage : BaseContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesLocationStartPage" /> class.
        /// </summary>
        public SalesLocationStartPage()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // FilterView sits in BottomSheetContent, so the page's context is handed over here so
            // bridator filter, visibility and command bindings resolve against the same view model.
            FilterView.BindingContext = BindingContext;
        }
    }
}
