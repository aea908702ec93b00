/*
 * A Xamarin.Forms content view, compiled from XAML, that exposes two bindable boolean flags: one
 * for a general activity indicator and one for a loading indicator. Each setter returns early when
 * the value is unchanged; otherwise it stores the value through SetValue and raises a
 * property-changed notification.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessibleRegionContentView : ContentView
    {
        /// <summary>
        /// Backing store for IsActivityIndicatorRunning; reads and writes go through GetValue and
        /// SetValue rather than a field.
        /// </summary>
        public static readonly BindableProperty IsActivityIndicatorRunningProperty = BindableProperty.Create(nameof(IsActivityIndicatorRunning), typeof(Boolean), typeof(AccessibleContentPage));

        public Boolean IsActivityIndicatorRunning
        {
            get
            {
                return (Boolean)GetValue(IsActivityIndicatorRunningProperty);
            }
            set
            {
                // Assigning the current value again skips both the store and the notification.
                if (IsActivityIndicatorRunning == value)
                    return;

                SetValue(IsActivityIndicatorRunningProperty, value);
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }


        /// <summary>
        /// Backing store for IsLoadingActivityIndicatorRunning, handled the same way as the first
        /// flag.
        /// </summary>
        public static readonly BindableProperty IsLoadingActivityIndicatorRunningProperty = BindableProperty.Create(nameof(IsLoadingActivityIndicatorRunning), typeof(Boolean), typeof(AccessibleContentPage));

        public Boolean IsLoadingActivityIndicatorRunning
        {
            get
            {
                return (Boolean)GetValue(IsLoadingActivityIndicatorRunningProperty);
            }
            set
            {
                if (IsLoadingActivityIndicatorRunning == value)
                    return;

                SetValue(IsLoadingActivityIndicatorRunningProperty, value);
                OnPropertyChanged(nameof(IsLoadingActivityIndicatorRunning));
            }
        }

        public AccessibleRegionContentView()
        {
            // Builds the view's XAML-declared content, so it must run before that content is used.
            InitializeComponent();
        }
    }
}
