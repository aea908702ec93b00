using System;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Class <see cref="HexagonLabel"/>.
    /// Implements the <see cref="CustomLabel" />
    /// </summary>
    /// <seealso cref="CustomLabel" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HexagonLabel : CustomLabel
    {
        #region Property

        /// <summary>
        /// The BackgroundBrush property
        /// </summary>
        /// <value>The background brush.</value>
        public static readonly BindableProperty HexagonBackgroundBrushProperty = BindableProperty.Create(
            propertyName: nameof(HexagonBackgroundBrush),
            returnType: typeof(Brush),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The BackgroundColor property
        /// </summary>
        /// <value>The background color.</value>
        public static readonly BindableProperty HexagonBackgroundColorProperty = BindableProperty.Create(
            propertyName: nameof(HexagonBackgroundColor),
            returnType: typeof(Color),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The HexagonBorderBrushProperty property
        /// </summary>
        /// <value>The border brush.</value>
        public static readonly BindableProperty HexagonBorderBrushProperty = BindableProperty.Create(
            propertyName: nameof(HexagonBorderBrush),
            returnType: typeof(Brush),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The HexagonBorderColorProperty property
        /// </summary>
        /// <value>The border color.</value>
        public static readonly BindableProperty HexagonBorderColorProperty = BindableProperty.Create(
            propertyName: nameof(HexagonBorderColor),
            returnType: typeof(Color),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The HexagonHeight property
        /// </summary>
        /// <value>The HexagonHeight.</value>
        public static readonly BindableProperty HexagonHeightProperty = BindableProperty.Create(
            propertyName: nameof(HexagonHeight),
            returnType: typeof(double),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The HexagonPointsProperty property
        /// </summary>
        /// <value>The HexagonPoints.</value>
        public static readonly BindableProperty HexagonPointsProperty = BindableProperty.Create(
            propertyName: nameof(HexagonPoints),
            returnType: typeof(PointCollection),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The HexagonStrokeThicknessProperty property
        /// </summary>
        /// <value>The HexagonStrokeThickness.</value>
        public static readonly BindableProperty HexagonStrokeThicknessProperty = BindableProperty.Create(
            propertyName: nameof(HexagonStrokeThickness),
            returnType: typeof(double),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// The HexagonWidthProperty property
        /// </summary>
        /// <value>The HexagonWidth.</value>
        public static readonly BindableProperty HexagonWidthProperty = BindableProperty.Create(
            propertyName: nameof(HexagonWidth),
            returnType: typeof(double),
            declaringType: typeof(HexagonLabel),
            defaultValue: null);

        /// <summary>
        /// Gets or sets the background brush.
        /// </summary>
        /// <value>The background brush.</value>
        public Brush HexagonBackgroundBrush
        {
            get
            {
                return (Brush)GetValue(HexagonBackgroundBrushProperty);
            }
            set
            {
                // An equal brush returns early, so no property change is raised and no work
                // follows.
                if (object.Equals(HexagonBackgroundBrush, value))
                {
                    return;
                }

                SetValue(HexagonBackgroundBrushProperty, value);
                // With no argument, CallerMemberName passes "HexagonBackgroundBrush", which equals
                // the bindable property's name because both come from nameof. OnPropertyChanged
                // relies on that match, so a property rename must keep the two in step.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public Color HexagonBackgroundColor
        {
            get
            {
                return (Color)GetValue(HexagonBackgroundColorProperty);
            }
            set
            {
                // Color is a struct and == compares bridator components, so an equal colour built
                // elsewhere is still treated as unchanged.
                if (HexagonBackgroundColor == value)
                {
                    return;
                }

                SetValue(HexagonBackgroundColorProperty, value);
                // Passes "HexagonBackgroundColor", so OnPropertyChanged builds the matching
                // background brush.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the border brush.
        /// </summary>
        /// <value>The border brush.</value>
        public Brush HexagonBorderBrush
        {
            get
            {
                return (Brush)GetValue(HexagonBorderBrushProperty);
            }
            set
            {
                if (object.Equals(HexagonBorderBrush, value))
                {
                    return;
                }

                SetValue(HexagonBorderBrushProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        /// <value>The border color.</value>
        public Color HexagonBorderColor
        {
            get
            {
                return (Color)GetValue(HexagonBorderColorProperty);
            }
            set
            {
                if (HexagonBorderColor == value)
                {
                    return;
                }

                SetValue(HexagonBorderColorProperty, value);
                // Passes "HexagonBorderColor", so OnPropertyChanged builds the matching border
                // brush.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the HexagonHeight.
        /// </summary>
        /// <value>The HexagonHeight.</value>
        public double HexagonHeight
        {
            get
            {
                return (double)GetValue(HexagonHeightProperty);
            }
            set
            {
                // Exact double comparison: only an identical value is skipped, so 10.0 followed by
                // 10.0000001 still recomputes the points.
                if (HexagonHeight == value)
                {
                    return;
                }

                SetValue(HexagonHeightProperty, value);
                // Passes "HexagonHeight", which triggers the point recalculation in
                // OnPropertyChanged.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the HexagonPoints.
        /// </summary>
        /// <value>The HexagonPoints.</value>
        public PointCollection HexagonPoints
        {
            get
            {
                return (PointCollection)GetValue(HexagonPointsProperty);
            }
            set
            {
                if (object.Equals(HexagonPoints, value))
                {
                    return;
                }

                SetValue(HexagonPointsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the HexagonStrokeThickness.
        /// </summary>
        /// <value>The HexagonStrokeThickness.</value>
        public double HexagonStrokeThickness
        {
            get
            {
                return (double)GetValue(HexagonStrokeThicknessProperty);
            }
            set
            {
                if (HexagonStrokeThickness == value)
                {
                    return;
                }

                SetValue(HexagonStrokeThicknessProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the HexagonWidth.
        /// </summary>
        /// <value>Width.</value>
        public double HexagonWidth
        {
            get
            {
                return (double)GetValue(HexagonWidthProperty);
            }
            set
            {
                if (HexagonWidth == value)
                {
                    return;
                }

                SetValue(HexagonWidthProperty, value);
                // Passes "HexagonWidth", which triggers the point recalculation just like a height
                // change.
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HexagonLabel"/> class.
        /// </summary>
        public HexagonLabel()
        {
            // Loads the XAML, which applies the template that binds the polygon to the hexagon
            // properties and centres the content over it.
            InitializeComponent();
        }
        #endregion Constructors

        #region Protected methods

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged([CallerMemberName] System.String propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Both dimensions feed one point set, so a change to either rebuilds the whole hexagon
            // from the current height and width. Binding or XAML values go through SetValue and
            // still reach this override.
            if (propertyName == HexagonHeightProperty.PropertyName ||
                propertyName == HexagonWidthProperty.PropertyName)
            {
                // Assigning HexagonPoints raises this method again with bridator own name, which
                // matches no branch here, so the recomputation does not loop.
                HexagonPoints = ShapeHelper.CalculateHexagonPoints(HexagonHeight, HexagonWidth);
            }
            else if (propertyName.Equals(HexagonBackgroundColorProperty.PropertyName))
            {
                // A colour is turned into a new SolidColorBrush because the template fills the
                // polygon from the brush only. Setting a colour replaces any brush set before it,
                // and a brush set later wins until the colour changes again.
                HexagonBackgroundBrush = new SolidColorBrush(HexagonBackgroundColor);
            }
            else if (propertyName.Equals(HexagonBorderColorProperty.PropertyName))
            {
                // Same rule as the background: the border colour is only a source for
                // HexagonBorderBrush, which is what the template strokes with.
                HexagonBorderBrush = new SolidColorBrush(HexagonBorderColor);
            }
        }

        #endregion
    }
}
