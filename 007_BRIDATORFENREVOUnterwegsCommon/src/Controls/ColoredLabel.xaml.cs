/*
 * Shows a piece of text whose color is chosen from a small state enum rather than a raw color, by
 * wrapping the inner Label defined in XAML. Each of the three bindable properties has a setter
 * that ignores unchanged values, stores the value and raises a change notification. The
 * OnPropertyChanged override then copies the new value onto the inner Label. Color states become
 * colors by looking up named entries in the application's resource dictionary.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ColoredLabel : ContentView
    {
        public ColoredLabel()
        {
            // This must run first, because it creates the inner Label that OnPropertyChanged
            // writes to.
            InitializeComponent();
        }

        /// <summary>
        /// Stores a ColoredLabelState rather than a Color; OnPropertyChanged maps it to a resource
        /// color.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            "TextColor",
            typeof(ColoredLabelState),
            typeof(CustomButton),
            propertyChanged: null,
            defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            "Text",
            typeof(string),
            typeof(CustomButton),
            propertyChanged: null,
            defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
            "TextStyle",
            typeof(Style),
            typeof(CustomButton),
            propertyChanged: null,
            defaultBindingMode: BindingMode.TwoWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Equal values return early, so no notification is raised and the inner Label is
                // not written.
                if (Text == value)
                {
                    return;
                }
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }


        public ColoredLabelState TextColor
        {
            get => (ColoredLabelState)GetValue(TextColorProperty);
            set
            {
                if (TextColor == value)
                {
                    return;
                }
                SetValue(TextColorProperty, value);
                OnPropertyChanged(nameof(TextColor));
            }
        }
        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set
            {
                if (TextStyle == value)
                {
                    return;
                }

                SetValue(TextStyleProperty, value);
                OnPropertyChanged(nameof(TextStyle));
            }
        }


        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Matches the change by property name and pushes only that one property to the inner
            // Label; any other name gets only the base handling.
            if (propertyName == TextProperty.PropertyName)
            {
                Label.Text = Text;
            }
            else if (propertyName == TextColorProperty.PropertyName)
            {
                var newColor = MapStateToColor(TextColor);
                // A missing resource gives null, and then the Label keeps its previous color.
                if (newColor != null)
                {
                    Label.TextColor = newColor.Value;
                }
            }
            else if (propertyName == TextStyleProperty.PropertyName)
            {
                Label.Style = TextStyle;
            }
        }


        private Color? GetColorResource(string res)
        {
            // When the key is absent, value stays null and the cast yields a null Color?; a
            // resource of another type makes the cast throw.
            Application.Current.Resources.TryGetValue(res, out var value);
            return (Color?)value;
        }
        private Color? MapStateToColor(ColoredLabelState textColor)
        {
            switch (textColor)
            {
                case ColoredLabelState.Green:
                    return GetColorResource("GreenSuccess");
                case ColoredLabelState.Red:
                    return GetColorResource("RedError");
                // Any state other than Green or Red, including unlisted enum values, falls back to
                // the gray resource.
                default:
                    return GetColorResource("TELRARAGray");
            }
        }
    }
}
