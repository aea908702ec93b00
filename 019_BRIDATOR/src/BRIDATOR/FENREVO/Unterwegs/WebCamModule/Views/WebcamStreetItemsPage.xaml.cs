/*
 * Shows webcam street items either as a list or as a two-column grid of previews, driven by one
 * bindable flag. Setting the flag swaps the "ItemTemplate" resource and reconfigures the list
 * view's layout and row sizing together.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebcamStreetItemsPage : StreetItemsPage
    {
        public static BindableProperty ShowWebcamsAsListProperty = BindableProperty.Create(nameof(ShowWebcamsAsList), typeof(bool), typeof(WebCamStreetsSelectionPage), true, BindingMode.TwoWay);

        public WebcamStreetItemsPage()
        {
            InitializeComponent();
            // Binds the flag two-way to the same-named property of the binding context, so the
            // view model can drive the mode.
            this.SetBinding(ShowWebcamsAsListProperty, nameof(ShowWebcamsAsList));
            // Matches the property's default of true, so the list template is in place before any
            // change arrives.
            Resources["ItemTemplate"] = Resources["WebCamListTemplate"];
        }

        public bool ShowWebcamsAsList
        {
            get => (bool)GetValue(ShowWebcamsAsListProperty);
            set
            {
                // Skips unchanged values, so templates and layouts are not rebuilt needlessly.
                if (ShowWebcamsAsList == value) return;
                SetValue(ShowWebcamsAsListProperty, value);
                OnPropertyChanged(nameof(ShowWebcamsAsList));
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if(propertyName == ShowWebcamsAsListProperty.PropertyName)
            {
                Resources["ItemTemplate"] = ShowWebcamsAsList ?
                    Resources["WebCamListTemplate"] :
                    Resources["WebCamPreviewTemplate"];
                if (ShowWebcamsAsList)
                {
                    // List mode uses a single linear column with fixed row heights.
                    ItemsCollection.LayoutManager = new Syncfusion.ListView.XForms.LinearLayout();
                    ItemsCollection.AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.None;
                }
                else
                {
                    // Preview mode places two items per row, and each row's height grows to fit
                    // its content.
                    ItemsCollection.LayoutManager = new Syncfusion.ListView.XForms.GridLayout
                    {
                        SpanCount = 2
                    };
                    ItemsCollection.AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight;
                }
            }
        }
    }
}
