/*
 * A reusable view that shows a street abbreviation inside a hexagon or a rounded rectangle, next
 * to or above a text label. It exposes bindable properties whose changes are routed by name
 * through the OnPropertyChanged override, which copies each value onto the matching named child
 * views from the XAML. ShapeType decides which shape is visible, and ControlOrientation rebuilds
 * the grid rows or columns. Text and StreetAbbreviationText are also joined into one accessibility
 * name on the main grid. The child views are created by InitializeComponent, so every update path
 * depends on the constructor having run.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreetIconLabelDisplay : ContentView
    {
        /// <summary>
        /// Assumed height of one text line, in device-independent units. MaxLines is multiplied by
        /// it to give the text label a fixed height.
        /// </summary>
        private const int DefaultLineHeight = 20;

        /// <summary>
        /// Apart from ShapeType, none of these registrations passes a default, so each property
        /// starts at its type's default (0, null or the default Color). A property left at that
        /// value is never copied onto the child views.
        /// </summary>
        public static readonly BindableProperty ControlOrientationProperty = BindableProperty.Create(nameof(ControlOrientation), typeof(StackOrientation), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty HexagonStrokeThicknessProperty = BindableProperty.Create(nameof(HexagonStrokeThickness), typeof(double), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty LabelHorizontalAlignmentProperty = BindableProperty.Create(nameof(LabelHorizontalAlignment), typeof(LayoutOptions), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty RectangleCornerRadiusProperty = BindableProperty.Create(nameof(RectangleCornerRadius), typeof(float), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty ShapeBackgroundColorProperty = BindableProperty.Create(nameof(ShapeBackgroundColor), typeof(Color), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty ShapeBorderColorProperty = BindableProperty.Create(nameof(ShapeBorderColor), typeof(Color), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty ShapeHeightProperty = BindableProperty.Create(nameof(ShapeHeight), typeof(double), typeof(StreetIconLabelDisplay));
        /// <summary>
        /// Undefined matches neither IsHexagon nor IsRectangle. If ShapeType is changed back to
        /// Undefined, the hexagon grid, the rectangle and the rectangle label are all hidden.
        /// </summary>
        public static readonly BindableProperty ShapeTypeProperty = BindableProperty.Create(nameof(ShapeType), typeof(ShapeType), typeof(StreetIconLabelDisplay), ShapeType.Undefined);
        public static readonly BindableProperty ShapeWidthProperty = BindableProperty.Create(nameof(ShapeWidth), typeof(double), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty StreetAbbreviationTextColorProperty = BindableProperty.Create(nameof(StreetAbbreviationTextColor), typeof(Color), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty StreetAbbreviationTextProperty = BindableProperty.Create(nameof(StreetAbbreviationText), typeof(string), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty StreetAbbreviationTextStyleProperty = BindableProperty.Create(nameof(StreetAbbreviationTextStyle), typeof(Style), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(StreetIconLabelDisplay));
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle), typeof(Style), typeof(StreetIconLabelDisplay));

        public StreetIconLabelDisplay()
        {
            // Assigns the named child fields such as _mainGrid, _hexagon and _textLabel.
            // OnPropertyChanged dereferences them, so property updates can only be applied after
            // this call.
            InitializeComponent();
        }

        public StackOrientation ControlOrientation
        {
            get => (StackOrientation)GetValue(ControlOrientationProperty);
            // Every setter follows the same pattern: it returns early on an equal value, then
            // calls SetValue and raises OnPropertyChanged by name. That name is what selects the
            // branch in the override below.
            set
            {
                if (ControlOrientation == value)
                {
                    return;
                }

                SetValue(ControlOrientationProperty, value);

                OnPropertyChanged(nameof(ControlOrientation));
            }
        }

        public double HexagonStrokeThickness
        {
            get => (double)GetValue(HexagonStrokeThicknessProperty);
            set
            {
                // A double compares unequal to NaN, so assigning NaN never takes the early return
                // and is always written.
                if (HexagonStrokeThickness == value)
                {
                    return;
                }

                SetValue(HexagonStrokeThicknessProperty, value);

                OnPropertyChanged(nameof(HexagonStrokeThickness));
            }
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set
            {
                if (HorizontalTextAlignment == value)
                {
                    return;
                }

                SetValue(HorizontalTextAlignmentProperty, value);

                OnPropertyChanged(nameof(HorizontalTextAlignment));
            }
        }

        public LayoutOptions LabelHorizontalAlignment
        {
            get => (LayoutOptions)GetValue(LabelHorizontalAlignmentProperty);
            set
            {
                // LayoutOptions is compared by value through Equals. An identical alignment and
                // expand flag therefore counts as no change.
                if (LabelHorizontalAlignment.Equals(value))
                {
                    return;
                }

                SetValue(LabelHorizontalAlignmentProperty, value);

                OnPropertyChanged(nameof(LabelHorizontalAlignment));
            }
        }

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set
            {
                if (MaxLines == value)
                {
                    return;
                }

                SetValue(MaxLinesProperty, value);

                // The override copies this value to the label and also derives its height from it.
                OnPropertyChanged(nameof(MaxLines));
            }
        }

        public float RectangleCornerRadius
        {
            get => (float)GetValue(RectangleCornerRadiusProperty);
            set
            {
                if (RectangleCornerRadius == value)
                {
                    return;
                }

                SetValue(RectangleCornerRadiusProperty, value);
                
                OnPropertyChanged(nameof(RectangleCornerRadius));
            }
        }
        
        public Color ShapeBackgroundColor
        {
            get => (Color)GetValue(ShapeBackgroundColorProperty);
            set
            {
                if (ShapeBackgroundColor == value)
                {
                    return;
                }

                SetValue(ShapeBackgroundColorProperty, value);

                OnPropertyChanged(nameof(ShapeBackgroundColor));
            }
        }
        
        public Color ShapeBorderColor
        {
            get => (Color)GetValue(ShapeBorderColorProperty);
            set
            {
                if (ShapeBorderColor == value)
                {
                    return;
                }

                SetValue(ShapeBorderColorProperty, value);

                OnPropertyChanged(nameof(ShapeBorderColor));
            }
        }

        public double ShapeHeight
        {
            get => (double)GetValue(ShapeHeightProperty);
            set
            {
                if (ShapeHeight == value)
                {
                    return;
                }

                SetValue(ShapeHeightProperty, value);

                OnPropertyChanged(nameof(ShapeHeight));
            }
        }
        
        public ShapeType ShapeType
        {
            get => (ShapeType)GetValue(ShapeTypeProperty);
            set
            {
                // Besides ShapeType itself, change notifications are raised for the two derived
                // flags so bindings on them refresh. Those two names match no branch in the
                // override, which reacts only to the ShapeType name.
                if (ShapeType == value)
                {
                    return;
                }

                SetValue(ShapeTypeProperty, value);
                
                OnPropertyChanged(nameof(IsHexagon));
                OnPropertyChanged(nameof(IsRectangle));
                OnPropertyChanged(nameof(ShapeType));
            }
        }

        public double ShapeWidth
        {
            get => (double)GetValue(ShapeWidthProperty);
            set
            {
                if (ShapeWidth == value)
                {
                    return;
                }

                SetValue(ShapeWidthProperty, value);

                OnPropertyChanged(nameof(ShapeWidth));
            }
        }

        public string StreetAbbreviationText
        {
            get => (string)GetValue(StreetAbbreviationTextProperty);
            set
            {
                if (StreetAbbreviationText == value)
                {
                    return;
                }

                SetValue(StreetAbbreviationTextProperty, value);

                OnPropertyChanged(nameof(StreetAbbreviationText));
            }
        }
        
        public Color StreetAbbreviationTextColor
        {
            get => (Color)GetValue(StreetAbbreviationTextColorProperty);
            set
            {
                if (StreetAbbreviationTextColor == value)
                {
                    return;
                }

                SetValue(StreetAbbreviationTextColorProperty, value);

                OnPropertyChanged(nameof(StreetAbbreviationTextColor));
            }
        }

        public Style StreetAbbreviationTextStyle
        {
            get => (Style)GetValue(StreetAbbreviationTextStyleProperty);
            set
            {
                if (StreetAbbreviationTextStyle == value)
                {
                    return;
                }

                SetValue(StreetAbbreviationTextStyleProperty, value);

                OnPropertyChanged(nameof(StreetAbbreviationTextStyle));
            }
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (Text == value)
                {
                    return;
                }

                SetValue(TextProperty, value);

                OnPropertyChanged(nameof(Text));
            }
        }
        
        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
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
        
        
        /// <summary>
        /// These private flags are read in the override to set visibility. Each compares against a
        /// single enum value, so at most one of them is true.
        /// </summary>
        private bool IsHexagon => ShapeType == ShapeType.Hexagon;

        private bool IsRectangle => ShapeType == ShapeType.Rectangle;

        /// <summary>
        /// Every property change arrives here by name, including values that XAML or bindings set
        /// through SetValue without passing the CLR setters. This is the only place the child views
        /// are updated. A property left at bridator default never reaches the children, so they keep
        /// their XAML values.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The base call goes first, so bindings and listeners see the change before the child
            // views are updated.
            base.OnPropertyChanged(propertyName);

            // Only one branch runs for each notification. A name that matches none of them,
            // including names of other ContentView properties, leaves the children untouched.
            if (propertyName == ShapeTypeProperty.PropertyName)
            {
                // The rectangle label's visibility follows the rectangle. The hexagon grid is
                // shown or hidden as a whole.
                _hexagonGrid.IsVisible = IsHexagon;
                _rectangle.IsVisible = IsRectangle;
                _rectangleLabel.IsVisible = IsRectangle;
            }
            else if (propertyName == ShapeHeightProperty.PropertyName || propertyName == ShapeWidthProperty.PropertyName)
            {
                // The points are rebuilt from the current ShapeHeight and ShapeWidth together, so
                // changing either dimension uses the latest value of the other. If only one has
                // been set, the other is still 0.
                _hexagon.Points = ShapeHelper.CalculateHexagonPoints(ShapeHeight, ShapeWidth);
                
                // The rectangle receives the same size as the hexagon, so switching ShapeType
                // keeps the shape's footprint in the layout.
                _rectangle.HeightRequest = ShapeHeight;
                _rectangle.WidthRequest = ShapeWidth;
            }
            else if (propertyName.Equals(ShapeBackgroundColorProperty.PropertyName))
            {
                // The hexagon needs a Brush and the rectangle a Color, so one color is fed to both
                // in the two forms.
                _hexagon.Fill = new SolidColorBrush(ShapeBackgroundColor);

                _rectangle.BackgroundColor = ShapeBackgroundColor;
            }
            else if (propertyName.Equals(ShapeBorderColorProperty.PropertyName))
            {
                // The border color goes both to the hexagon stroke and to the rectangle border.
                // The stroke width is set only on the hexagon, by the HexagonStrokeThickness
                // branch.
                _hexagon.Stroke = new SolidColorBrush(ShapeBorderColor);
                
                _rectangle.BorderColor = ShapeBorderColor;
            }
            
            else if (propertyName == RectangleCornerRadiusProperty.PropertyName)
            {
                // The corner radius applies only to the rectangle. The hexagon's outline comes
                // entirely from its computed points.
                _rectangle.CornerRadius = RectangleCornerRadius;
            }
            
            else if (propertyName == HexagonStrokeThicknessProperty.PropertyName)
            {
                _hexagon.StrokeThickness = HexagonStrokeThickness;
            }
            
            else if (propertyName == TextProperty.PropertyName)
            {
                // The accessibility name is rebuilt here because it joins both texts. Changing
                // either one must refresh it.
                _textLabel.Text = Text;

                SetAccessibilityText();
            }
            else if (propertyName == StreetAbbreviationTextProperty.PropertyName)
            {
                // Both shapes have their own label, and both are kept in sync so the abbreviation
                // is correct whichever shape becomes visible.
                _hexagonLabel.Text = StreetAbbreviationText;
                _rectangleLabel.Text = StreetAbbreviationText;

                SetAccessibilityText();
            }

            else if (propertyName == TextStyleProperty.PropertyName)
            {
                // The main label's style is independent of the style used by the two abbreviation
                // labels.
                _textLabel.Style = TextStyle;
            }
            else if (propertyName == StreetAbbreviationTextStyleProperty.PropertyName)
            {
                // As with the abbreviation text, both shape labels get the style so that switching
                // shape needs no reapply.
                _hexagonLabel.Style = StreetAbbreviationTextStyle;
                _rectangleLabel.Style = StreetAbbreviationTextStyle;
            }

            else if (propertyName == TextColorProperty.PropertyName)
            {
                // Only the main text label is colored here. The abbreviation labels are colored by
                // StreetAbbreviationTextColor.
                _textLabel.TextColor = TextColor;
            }
            else if (propertyName == StreetAbbreviationTextColorProperty.PropertyName)
            {
                _hexagonLabel.TextColor = StreetAbbreviationTextColor;
                _rectangleLabel.TextColor = StreetAbbreviationTextColor;
            }

            else if (propertyName == ControlOrientationProperty.PropertyName)
            {
                // The whole row and column layout is replaced, not adjusted, so the result depends
                // only on the new orientation.
                SetGridOrientation(ControlOrientation);
            }
            else if (propertyName == LabelHorizontalAlignmentProperty.PropertyName)
            {
                // This sets the label's placement inside bridator cell; HorizontalTextAlignment below
                // aligns the text within the label.
                _textLabel.HorizontalOptions = LabelHorizontalAlignment;
            }
            else if (propertyName == HorizontalTextAlignmentProperty.PropertyName)
            {
                // This aligns the text within the label's own bounds, whereas
                // LabelHorizontalAlignment positions the label itself.
                _textLabel.HorizontalTextAlignment = HorizontalTextAlignment;
            }
            else if (propertyName == MaxLinesProperty.PropertyName)
            {
                // The label's height is tied to its line count. For example, MaxLines 3 gives a
                // HeightRequest of 3 × 20 = 60, and MaxLines 0 would give a height of 0.
                _textLabel.MaxLines = MaxLines;
                _textLabel.HeightRequest = MaxLines * DefaultLineHeight;
            }
        }

        /// <summary>
        /// The hexagon grid and the rectangle always share cell (0,0), because only one of them is
        /// visible at a time. The text label is moved to the second row or the second column.
        /// StackOrientation has only these two values, so each case is handled.
        /// </summary>
        private void SetGridOrientation(StackOrientation orientation)
        {
            switch (orientation)
            {
                case StackOrientation.Vertical:
                    // The column definitions are cleared so that a previous horizontal layout does
                    // not leave a second column beside the single column used here.
                    _mainGrid.ColumnDefinitions = new ColumnDefinitionCollection();
                    // The Auto row takes the shape's own height, and the Star row gives the text
                    // label all the remaining space.
                    _mainGrid.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    };

                    // Rows and columns are set explicitly for every child, because a switch from
                    // horizontal would otherwise leave the label in column 1.
                    Grid.SetRow(_hexagonGrid, 0);
                    Grid.SetRow(_rectangle, 0);
                    Grid.SetRow(_textLabel, 1);

                    Grid.SetColumn(_hexagonGrid, 0);
                    Grid.SetColumn(_rectangle, 0);
                    Grid.SetColumn(_textLabel, 0);
                    break;

                case StackOrientation.Horizontal:
                    // Clearing the rows here mirrors the vertical case, so no leftover second row
                    // stays below the content.
                    _mainGrid.RowDefinitions = new RowDefinitionCollection();
                    _mainGrid.ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    };

                    // In this layout the label moves back to row 0 and sits in the Star column to
                    // the right of the Auto-sized shape.
                    Grid.SetRow(_hexagonGrid, 0);
                    Grid.SetRow(_rectangle, 0);
                    Grid.SetRow(_textLabel, 0);

                    Grid.SetColumn(_hexagonGrid, 0);
                    Grid.SetColumn(_rectangle, 0);
                    Grid.SetColumn(_textLabel, 1);
                    break;
            }
        }
        
        private void SetAccessibilityText()
        {
            // Screen readers get the abbreviation and the text as one name on the grid. For
            // example, "A7" and "Exit" become "A7 Exit", and a null abbreviation is interpolated
            // as empty, which leaves a leading space.
            AutomationProperties.SetName(_mainGrid, $"{StreetAbbreviationText} {Text}");
        }
    }
}
