/*
 * Wraps a single inner Label in a ContentView and exposes its text, color, style and accessibility
 * flag as bindable properties of the wrapper. Each value lives in this view's BindableProperty
 * store, and the OnPropertyChanged override copies it onto the inner Label whenever the matching
 * property name is raised. A setter that receives the value already stored returns early, so
 * neither the store nor the Label is touched. A default value alone raises no change, so defaults
 * such as the accessibility flag's true reach the Label only once a value is actually set.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomLabel : ContentView
    {
        /// <summary>
        /// Registered as TwoWay, so a binding on any of these four properties also writes changes
        /// made here back to its source; IsLabelInAccessibleTree defaults to true.
        /// </summary>
        public static readonly BindableProperty IsLabelInAccessibleTreeProperty = BindableProperty.Create("IsLabelInAccessibleTree", typeof(bool), typeof(CustomButton), true, BindingMode.TwoWay, null, null, null, null, null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(CustomButton), null, BindingMode.TwoWay, null, null, null, null, null);
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(CustomButton), default(string), BindingMode.TwoWay, null, null, null, null, null);
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create("TextStyle", typeof(Style), typeof(CustomButton), default(Style), BindingMode.TwoWay, null, null, null, null, null);

        public CustomLabel()
        {
            InitializeComponent();
        }

        public bool IsLabelInAccessibleTree
        {
            get { return (bool)GetValue(IsLabelInAccessibleTreeProperty); }
            set
            {
                // Comparing before SetValue skips the store write and both change notifications
                // when a binding or caller repeats the current value.
                if (IsLabelInAccessibleTree == value)
                    return;

                SetValue(IsLabelInAccessibleTreeProperty, value);
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                if (Text == value)
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set
            {
                // Color equality compares the component values, so assigning an equal color built
                // separately is treated as no change.
                if (TextColor == value)
                    return;

                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set
            {
                if (TextStyle == value)
                    return;

                SetValue(TextStyleProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// SetValue raises this with the registered name, so values from bindings or styles also
        /// reach the inner Label, not only those set through the setters. Each registered name
        /// matches bridator property name, so the setters' parameterless calls reach the same branches.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Calling the base first keeps the PropertyChanged event raised for every name,
            // including names this override ignores.
            base.OnPropertyChanged(propertyName);
            // Names are compared against each registered PropertyName; any other name, for example
            // a base ContentView property, falls through and leaves the Label unchanged.
            if (propertyName == TextProperty.PropertyName)
                Label.Text = Text;
            else if (propertyName == TextColorProperty.PropertyName)
                Label.TextColor = TextColor;
            else if (propertyName == TextStyleProperty.PropertyName)
                Label.Style = TextStyle;
            else if (propertyName == IsLabelInAccessibleTreeProperty.PropertyName)
                AutomationProperties.SetIsInAccessibleTree(Label, IsLabelInAccessibleTree);
        }
    }
}
