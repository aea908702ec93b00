/*
 * The code-behind for the route notification configuration page exposes four bindable properties,
 * and their change callbacks push values into named child views or into the route view model.
 * OnBindingContextChanged hands the page's context on to BottomSheet. DestinationCountry is copied
 * into RouteModel.DestinationFrom, but only while the context is a
 * RouteNotificationConfigurationPageViewModel with a RouteModel. IsAddNotificationVisible drives
 * both _notificationPage and _buttonStackLayout, and DetailsVisibility drives BottomSheet.
 * OnAppearing sizes the button bar's padding from the bottom inset.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteNotificationConfigurationPage : BaseContentPage
    {
        public RouteNotificationConfigurationPage()
        {
            // This creates the named children (BottomSheet, _buttonStackLayout, _notificationPage)
            // that every later member dereferences, so it must run before they are used.
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The base call comes first, and BottomSheet is then pointed at the same object, so
            // its bindings resolve against the page's current view model each time the context is
            // replaced.
            BottomSheet.BindingContext = BindingContext;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is recomputed on every appearance so the bottom padding tracks the current
            // SaveAreaInsets; for example, a bottom inset of 34 gives padding (16, 12, 16, 46).
            _buttonStackLayout.Padding = new Thickness(16, 12, 16, 12 + SaveAreaInsets.Bottom);
        }

        public static readonly BindableProperty IsStartDestinationProperty = BindableProperty.Create(nameof(IsStartDestination),
           typeof(bool), typeof(RouteNotificationConfigurationPage), false, propertyChanged: OnIsStartDestinationPropertyChanged);

        /// <summary>
        /// Acts only once the binding context is the route view model and bridator RouteModel is set. A
        /// value set earlier is not replayed later.
        /// </summary>
        private static void OnIsStartDestinationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RouteNotificationConfigurationPage p && p.BindingContext is RouteNotificationConfigurationPageViewModel vm && vm.RouteModel != null)
            {
                var destination = vm.RouteModel.DestinationFrom;
                // False selects DestinationTo and true keeps DestinationFrom.
                if ((bool)newValue == false)
                {
                    destination = vm.RouteModel.DestinationTo;
                }
            }
        }


        public bool IsStartDestination
        {
            set { SetValue(IsStartDestinationProperty, value); }
            get { return (bool)GetValue(IsStartDestinationProperty); }
        }


        /// <summary>
        /// The default is null, and the callback does not run for the default, so DestinationFrom
        /// is only written once a value is actually assigned.
        /// </summary>
        public static readonly BindableProperty DestinationCountryProperty = BindableProperty.Create(nameof(DestinationCountry),
            typeof(DestinationModel), typeof(RouteNotificationConfigurationPage), default(DestinationModel), propertyChanged: OnDestinationCountryPropertyChanged);

        /// <summary>
        /// Copies the bound country into RouteModel.DestinationFrom. This happens only when the
        /// view model and bridator RouteModel already exist. A country set before the binding context is
        /// ready is not pushed to the model afterwards.
        /// </summary>
        private static void OnDestinationCountryPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RouteNotificationConfigurationPage p && p.BindingContext is RouteNotificationConfigurationPageViewModel vm && vm.RouteModel != null)
            {
                // Reading through the getter returns the new value at this point, so assigning
                // null clears DestinationFrom.
                vm.RouteModel.DestinationFrom = p.DestinationCountry;
            }
        }

        public DestinationModel DestinationCountry
        {
            set { SetValue(DestinationCountryProperty, value); }
            get { return (DestinationModel)GetValue(DestinationCountryProperty); }
        }


        public static readonly BindableProperty IsAddNotificationVisibleProperty = BindableProperty.Create(nameof(IsAddNotificationVisible),
            typeof(bool), typeof(RouteNotificationConfigurationPage), default(bool), propertyChanged: OnAddVisibilityChanged);

        private static void OnAddVisibilityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The pattern check only skips objects that are not this page type; the two named
            // children themselves are used without a null check.
            if (bindable is RouteNotificationConfigurationPage p)
            {
                // Both views follow one flag: false hides the notification page and disables the
                // button bar, and true shows and enables both.
                p._notificationPage.IsVisible = p.IsAddNotificationVisible;
                p._buttonStackLayout.IsEnabled = p.IsAddNotificationVisible;
            }
        }


        public bool IsAddNotificationVisible
        {
            set { SetValue(IsAddNotificationVisibleProperty, value); }
            get { return (bool)GetValue(IsAddNotificationVisibleProperty); }
        }


        /// <summary>
        /// Setting the same value again raises no change, so the callback fires only when the flag
        /// actually flips.
        /// </summary>
        public static readonly BindableProperty DetailsVisibilityProperty = BindableProperty.Create(nameof(DetailsVisibility),
           typeof(bool), typeof(RouteNotificationConfigurationPage), default(bool), propertyChanged: OnDetailsVisibilityChanged);

        /// <summary>
        /// The bottom sheet follows this flag only on changes. Bridator initial state comes from the
        /// XAML until the first true is set.
        /// </summary>
        private static void OnDetailsVisibilityChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is RouteNotificationConfigurationPage p)
            {
                // The flag is read back through the getter, which here equals newValue.
                p.BottomSheet.IsVisible = p.DetailsVisibility;
            }
        }

        public bool DetailsVisibility
        {
            set { SetValue(DetailsVisibilityProperty, value); }
            get { return (bool)GetValue(DetailsVisibilityProperty); }
        }
    }
}
