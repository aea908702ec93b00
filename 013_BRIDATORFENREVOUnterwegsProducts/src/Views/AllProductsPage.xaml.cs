using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Prism.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllProductsPage : BaseContentPage
    {
        /// <summary>
        /// Bindable so the page can bind this flag to the view model property of the same name; it
        /// defaults to false, so no bottom sheet is shown at first.
        /// </summary>
        public static readonly BindableProperty ShowProductDetailsBottomSheetProperty = BindableProperty.Create(
            nameof(ShowProductDetailsBottomSheet),
            typeof(bool),
            typeof(AllProductsPage),
            false);

        public bool ShowProductDetailsBottomSheet
        {
            get => (bool)GetValue(ShowProductDetailsBottomSheetProperty);
            set
            {
                // Returning early on an unchanged value keeps a repeated true from raising the
                // notification again and rebuilding the details view.
                if (ShowProductDetailsBottomSheet == value)
                {
                    return;
                }

                SetValue(ShowProductDetailsBottomSheetProperty, value);
                OnPropertyChanged();
            }
        }

        public AllProductsPage()
        {
            InitializeComponent();

            this.SetBinding(ShowProductDetailsBottomSheetProperty, "ShowProductDetailsBottomSheet");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Padding is reapplied on each appearance so the buttons stay above the bottom
            // safe-area inset.
            _buttonContainer.Padding = new Thickness(0, 0, 0, SaveAreaInsets.Bottom);
        }

        protected override void OnPropertyChanged([CallerMemberName]string propertyName =null)
        {
            base.OnPropertyChanged(propertyName);

            // A fresh details view is built only when the flag turns true; a change to false
            // leaves the existing content in place.
            if(propertyName == ShowProductDetailsBottomSheetProperty.PropertyName && ShowProductDetailsBottomSheet)
            {
                BottomSheetContent = CreateNewProductView();
            }
        }

        private ProductDetailsView CreateNewProductView()
        {
            var view = new ProductDetailsView { BindingContext = BindingContext };
            // Binding with an explicit source follows the page's current BindingContext object,
            // not later changes to the view's own context.
            view.SetBinding(ProductDetailsView.DetailsProperty, new Binding("SelectedProductDetails", source: BindingContext));
            view.SetBinding(IsVisibleProperty, new Binding("ShowProductDetailsBottomSheet", source: BindingContext));
            return view;
        }
    }
}
