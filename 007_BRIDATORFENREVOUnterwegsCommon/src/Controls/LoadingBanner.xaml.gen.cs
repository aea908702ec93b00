/*
 * Shows a text next to a running indicator while something loads. Text and IsLoading are bindable
 * properties, and whenever either one changes, the OnPropertyChanged override copies its value
 * into the _label or _indicator child, so bindings and direct assignments both update the view.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LoadingBanner : global::Xamarin.Forms.ContentView {
        
        public LoadingBanner() {
            // Runs first in the constructor, so the children that OnPropertyChanged writes to can
            // be in place before any property change arrives.
            this.InitializeComponent();
        }
        
        public string Text {
            get {
                return ((string)(GetValue(TextProperty)));
            }
            set {
                // Ordinal comparison, so a value that differs only in case still counts as a
                // change.
                if (string.Equals(Text, value, global::System.StringComparison.Ordinal))
                    {
                    return;
                    }
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }
        
        public bool IsLoading {
            get {
                return ((bool)(GetValue(IsLoadingProperty)));
            }
            set {
                if (IsLoading == value)
                    {
                    return;
                    }
                SetValue(IsLoadingProperty, value);
                OnPropertyChanged(nameof(IsLoading));
            }
        }
        
        protected override void OnPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            base.OnPropertyChanged(propertyName);
            // Values set by a binding through SetValue skip the CLR setters and arrive only here,
            // so this is where the children are kept in sync.
            if (propertyName == TextProperty.PropertyName)
                {
                _label.Text = Text;
                }
            else if (propertyName == IsLoadingProperty.PropertyName)
                {
                _indicator.IsRunning = IsLoading;
                }
        }

        /// <summary>
        /// OnPropertyChanged matches on this registered name, which equals nameof(Text), so the
        /// setter's own notification takes the same branch.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty TextProperty = global::Xamarin.Forms.BindableProperty.Create("Text", typeof(string), typeof(LoadingBanner), null);
        
        public static readonly global::Xamarin.Forms.BindableProperty IsLoadingProperty = global::Xamarin.Forms.BindableProperty.Create("IsLoading", typeof(bool), typeof(LoadingBanner), null);
    }
}
