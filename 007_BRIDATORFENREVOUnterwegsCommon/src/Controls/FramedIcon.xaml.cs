/*
 * Wraps a frame and an icon element from the XAML into one view with four bindable properties,
 * copying each property's value onto those children whenever it changes. Values set in code or by
 * a binding both reach the OnPropertyChanged override, which picks the child to update by
 * comparing the property name.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FramedIcon : ContentView
    {
        /// <summary>
        /// TwoWay mode lets a bound source receive values written here; each name comes from
        /// nameof, so it matches the string that OnPropertyChanged compares against.
        /// </summary>
        public static readonly BindableProperty FrameColorProperty = BindableProperty.Create(nameof(FrameColor), typeof(Color), typeof(IconButton), null, BindingMode.TwoWay);
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(FramedIcon), null, BindingMode.TwoWay);
        public static readonly BindableProperty IconNewColorProperty = BindableProperty.Create(nameof(IconNewColor), typeof(Color), typeof(FramedIcon), null, BindingMode.TwoWay);
        public static readonly BindableProperty IconOldColorProperty = BindableProperty.Create(nameof(IconOldColor), typeof(string), typeof(FramedIcon), null, BindingMode.TwoWay);

        public FramedIcon()
        {
            // Creates _frame and _icon, which OnPropertyChanged writes to, so it must run before
            // any of these properties change.
            InitializeComponent();
        }

        public Color FrameColor
        {
            get { return (Color)GetValue(FrameColorProperty); }
            set
            {
                // An equal value returns without calling SetValue or raising a change.
                if (FrameColor != value)
                {
                    SetValue(FrameColorProperty, value);
                    OnPropertyChanged(nameof(FrameColor));
                }
            }
        }

        public string IconSource
        {
            get { return (string)GetValue(IconSourceProperty); }
            set
            {
                if (IconSource != value)
                {
                    SetValue(IconSourceProperty, value);
                    OnPropertyChanged(nameof(IconSource));
                }
            }
        }

        public Color IconNewColor
        {
            get { return (Color)GetValue(IconNewColorProperty); }
            set
            {
                if (IconNewColor != value)
                {
                    SetValue(IconNewColorProperty, value);
                    OnPropertyChanged(nameof(IconNewColor));
                }
            }
        }

        public string IconOldColor
        {
            get { return (string)GetValue(IconOldColorProperty); }
            set
            {
                if (IconOldColor != value)
                {
                    SetValue(IconOldColorProperty, value);
                    OnPropertyChanged(nameof(IconOldColor));
                }
            }
        }

        /// <summary>
        /// Bindings set values through SetValue and skip the CLR setters, but BindableObject still
        /// reports the change here by name, so this override is where every route updates the
        /// children. Other names get only the base handling.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == FrameColorProperty.PropertyName)
            {
                // Giving the border the same color as the background makes the frame show as one
                // solid block.
                _frame.BackgroundColor = FrameColor;
                _frame.BorderColor = FrameColor;
            }
            else if (propertyName == IconSourceProperty.PropertyName)
            {
                _icon.IconSource = IconSource;
            }
            else if (propertyName == IconNewColorProperty.PropertyName)
            {
                _icon.NewColor = IconNewColor;
            }
            else if (propertyName == IconOldColorProperty.PropertyName)
            {
                // The old color is passed on as a string, while the new color is passed as a
                // Color.
                _icon.OldColor = IconOldColor;
            }
        }
    }
}
