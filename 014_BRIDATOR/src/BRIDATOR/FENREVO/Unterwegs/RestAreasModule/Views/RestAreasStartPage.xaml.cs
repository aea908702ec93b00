/*
 * Shows a filter bottom sheet on the rest-areas start page when the page's binding context asks
 * for it. The page's ShowFilterBottomSheet property is bound one-way to a property of the same
 * name on the binding context. When it turns true, the filter sheet is created once, given the
 * page's binding context and set as the page's bottom sheet content.
 */
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views.BottomSheets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestAreasStartPage : BaseContentPage
    {
        public static readonly BindableProperty ShowFilterBottomSheetProperty =
            BindableProperty.Create(nameof(ShowFilterBottomSheet), typeof(bool), typeof(RestAreasStartPage), null,
                BindingMode.OneWay);

        public bool ShowFilterBottomSheet
        {
            get => (bool) GetValue(ShowFilterBottomSheetProperty);
            set
            {
                // Returns early when the value is unchanged.
                if(ShowFilterBottomSheet == value) return;
                SetValue(ShowFilterBottomSheetProperty, value);
                OnPropertyChanged();
            }
        }

        FilterBottomSheetView _filterBottomSheetView;

        public RestAreasStartPage()
        {
            InitializeComponent();
            // The binding has no source, so the property of this name is read from the current
            // BindingContext.
            this.SetBinding(ShowFilterBottomSheetProperty, nameof(ShowFilterBottomSheet));
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The sheet exists only after its first opening; until then nothing is updated.
            _filterBottomSheetView?.SetBindingContext(BindingContext);
        }

        /// <inheritdoc />
        protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only a change to true acts; a change to false does nothing here.
            if (propertyName == ShowFilterBottomSheetProperty.PropertyName && ShowFilterBottomSheet)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // Created on first opening and reused afterwards.
                    _filterBottomSheetView ??= new FilterBottomSheetView();
                    _filterBottomSheetView?.SetBindingContext(BindingContext);
                    BottomSheetContent = _filterBottomSheetView;
                });
            }
        }
    }
}
