/*
 * Builds the home screen's layout from the top safe-area inset each time the page appears, and
 * shows a product-details bottom sheet when the bindable flag ShowProductDetailsBottomSheet
 * becomes true. The flag follows the same-named property of the binding context. When it turns
 * true, the sheet view is created once, given the current binding context and set as
 * BottomSheetContent.
 */
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Views.CommonBottomSheets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : BaseContentPage
    {
        private ProductDetailsBottomSheetView _productDetailsBottomSheetView;

        public static readonly BindableProperty ShowProductDetailsBottomSheetProperty =
            BindableProperty.Create(nameof(ShowProductDetailsBottomSheet), typeof(bool), typeof(HomePage), null,
                BindingMode.OneWay);

        public HomePage()
        {
            InitializeComponent();
            // The binding path names the same property on the BindingContext, so the context
            // drives the flag one way.
            this.SetBinding(ShowProductDetailsBottomSheetProperty, nameof(ShowProductDetailsBottomSheet));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The header row is 174 plus the top inset, so an inset of 44 gives 218. The rows are
            // rebuilt on every appearance.
            _mainGrid.RowDefinitions = new RowDefinitionCollection
            {
                new() { Height = new GridLength(174 + SaveAreaInsets.Top) },
                new() { Height = GridLength.Auto }
            };
            
            SetToolTipPosition();
        }

        public bool ShowProductDetailsBottomSheet
        {
            get => (bool)GetValue(ShowProductDetailsBottomSheetProperty);
            set
            {
                // Skipping equal values avoids a second change notification and re-showing the
                // sheet.
                if (ShowProductDetailsBottomSheet == value)
                {
                    return;
                }

                SetValue(ShowProductDetailsBottomSheetProperty, value);
                OnPropertyChanged(nameof(ShowProductDetailsBottomSheet));
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The sheet is created lazily, so it exists only after the flag has first been true.
            _productDetailsBottomSheetView?.SetBindingContext(BindingContext);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to true does anything here; false leaves the sheet content as it is.
            if (propertyName == ShowProductDetailsBottomSheetProperty.PropertyName &&
                ShowProductDetailsBottomSheet)
            {
                _productDetailsBottomSheetView ??= new();

                _productDetailsBottomSheetView?.SetBindingContext(BindingContext);

                // Clearing first makes the next assignment a change from null, even when the same
                // sheet instance is reused.
                BottomSheetContent = null;
                BottomSheetContent = _productDetailsBottomSheetView;
            }
        }

        private void SetToolTipPosition()
        {
            // This is 4 units above the header row's bottom edge. Width 1 with WidthProportional
            // spans the full width, and height -1 lets the tooltip size itself.
            var yPosition = 170 + SaveAreaInsets.Top;
            AbsoluteLayout.SetLayoutBounds(_tooltip, new Rectangle(0, yPosition, 1, -1));
            AbsoluteLayout.SetLayoutFlags(_tooltip, AbsoluteLayoutFlags.WidthProportional);
        }
    }
}
