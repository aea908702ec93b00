/*
 * Declares a label control with five bindable properties for rectangle height, width, background
 * color, border color and corner radius. Each property is backed by a static BindableProperty
 * registered with TwoWay as its default binding mode. Each CLR wrapper reads through GetValue and
 * writes through SetValue after an equality check. The constructor loads the control's XAML, which
 * is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RectangleLabel : CustomLabel
    {
        /// <summary>
        /// These property names are bound by string through TemplateBinding in RectangleLabel.xaml,
        /// so renaming RectangleHeight or any sibling property breaks the Frame binding without a
        /// compile error. TwoWay means a binding that sets no mode writes changes back to bridator
        /// source.
        /// </summary>
        public static readonly BindableProperty RectangleHeightProperty =
            BindableProperty.Create(
                nameof(RectangleHeight),
                typeof(double),
                typeof(RectangleLabel),
                null, BindingMode.TwoWay);
        /// <summary>
        /// Bindings and XAML setters call SetValue on RectangleHeightProperty directly, so the
        /// equality check and the extra notification in this setter only run when code assigns the
        /// property.
        /// </summary>
        public double RectangleHeight
        {
            get { return (double)GetValue(RectangleHeightProperty); }
            set
            {
                // Skips the write when the value is unchanged, so assigning 40.0 twice sets the
                // value once; NaN never equals itself, so NaN always passes through.
                if (RectangleHeight == value)
                {
                    return;
                }
                SetValue(RectangleHeightProperty, value);
                // OnPropertyChanged takes the caller member name, here RectangleHeight, so this
                // raises a notification in addition to any that SetValue raises for a real change.
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty RectangleWidthProperty =
            BindableProperty.Create(
                nameof(RectangleWidth),
                typeof(double),
                typeof(RectangleLabel),
                null, BindingMode.TwoWay);
        /// <summary>
        /// Follows the same pattern as RectangleHeight: only code assignments pass through this
        /// guard and the extra notification.
        /// </summary>
        public double RectangleWidth
        {
            get { return (double)GetValue(RectangleWidthProperty); }
            set
            {
                if (RectangleWidth == value)
                {
                    return;
                }
                SetValue(RectangleWidthProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty RectangleBackgroundColorProperty =
            BindableProperty.Create(
                nameof(RectangleBackgroundColor),
                typeof(Color),
                typeof(RectangleLabel),
                null, BindingMode.TwoWay);
        public Color RectangleBackgroundColor
        {
            get { return (Color)GetValue(RectangleBackgroundColorProperty); }
            set
            {
                // Color equality compares the color components, so an equal color created
                // separately is skipped.
                if (RectangleBackgroundColor == value)
                {
                    return;
                }
                SetValue(RectangleBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty RectangleBorderColorProperty =
            BindableProperty.Create(
                nameof(RectangleBorderColor),
                typeof(Color),
                typeof(RectangleLabel),
                null, BindingMode.TwoWay);
        public Color RectangleBorderColor
        {
            get { return (Color)GetValue(RectangleBorderColorProperty); }
            set
            {
                if (RectangleBorderColor == value)
                {
                    return;
                }
                SetValue(RectangleBorderColorProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty RectangleCornerRadiusProperty =
            BindableProperty.Create(
                nameof(RectangleCornerRadius),
                typeof(float),
                typeof(RectangleLabel),
                null, BindingMode.TwoWay);
        /// <summary>
        /// Stored as float, unlike the double sizes, so the getter's cast expects a boxed float
        /// value.
        /// </summary>
        public float RectangleCornerRadius
        {
            get { return (float)GetValue(RectangleCornerRadiusProperty); }
            set
            {
                if (RectangleCornerRadius == value)
                {
                    return;
                }
                SetValue(RectangleCornerRadiusProperty, value);
                OnPropertyChanged();
            }
        }
        public RectangleLabel()
        {
            // Must run before the control is used, because it creates the elements declared in the
            // XAML.
            InitializeComponent();
        }
    }
}
