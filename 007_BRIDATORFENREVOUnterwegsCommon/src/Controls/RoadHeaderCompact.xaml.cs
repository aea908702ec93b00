/*
 * A compact road-sign header whose bindable properties carry a shape, a short name and sign
 * colours. Values arrive through the CLR setters or directly through bindings; either way
 * `SetValue` raises `OnPropertyChanged`, so the derived updates live in that override rather than
 * in the setters. A change of `Shape` switches between the two sign elements created by the XAML.
 * A change of a hex colour string is parsed into the matching `Color` property, which then updates
 * the view through its own binding.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Color = Xamarin.Forms.Color;
using ContentView = Xamarin.Forms.ContentView;
using Label = Xamarin.Forms.Label;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// View-Code für die Kompakte RoadHeader-View.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadHeaderCompact
    {
        #region Bindable Properties

        /// <summary>
        /// Registered without a default value or change callback. Every reaction to a change is
        /// handled centrally in the `OnPropertyChanged` override below.
        /// </summary>
        public static readonly BindableProperty ShapeProperty = 
            BindableProperty.Create(nameof(Shape), typeof(string), typeof(RoadHeaderCompact));

        public static readonly BindableProperty ShortNameProperty = 
            BindableProperty.Create(nameof(ShortName), typeof(string), typeof(RoadHeaderCompact));

        public static readonly BindableProperty SignBgColorProperty = 
            BindableProperty.Create(nameof(SignBgColor), typeof(Color), typeof(RoadHeaderCompact));

        public static readonly BindableProperty SignBgHexColorProperty = 
            BindableProperty.Create(nameof(SignBgHexColor), typeof(string), typeof(RoadHeaderCompact));

        public static readonly BindableProperty SignBorderColorProperty = 
            BindableProperty.Create(nameof(SignBorderColor), typeof(Color), typeof(RoadHeaderCompact));

        public static readonly BindableProperty SignBorderHexColorProperty = 
            BindableProperty.Create(nameof(SignBorderHexColor), typeof(string), typeof(RoadHeaderCompact));

        public static readonly BindableProperty SignTextColorProperty = 
            BindableProperty.Create(nameof(SignTextColor), typeof(Color), typeof(RoadHeaderCompact));

        #endregion

        #region Properties

        #region Shape

        /// <summary>
        /// Property Shape.
        /// </summary>
        public string Shape
        {
            get => (string)GetValue(ShapeProperty);
            set
            {
                // The static `object.Equals` also copes with null on either side, so setting the
                // same value again does not call `SetValue` or raise a notification.
                if (Equals(Shape, value)) return;
                SetValue(ShapeProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region ShortName

        /// <summary>
        /// Property ShortName.
        /// </summary>
        public string ShortName
        {
            get => (string)GetValue(ShortNameProperty);
            set
            {
                if (Equals(ShortName, value)) return;
                SetValue(ShortNameProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region SignBgColor

        /// <summary>
        /// Property SignBgColor.
        /// </summary>
        public Color SignBgColor
        {
            // Colour properties are usually set indirectly from their hex counterparts, but they
            // can also be bound or assigned directly.
            get => (Color)GetValue(SignBgColorProperty);
            set
            {
                if (Equals(SignBgColor, value)) return;
                SetValue(SignBgColorProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region SignBgHexColor

        /// <summary>
        /// Property SignBgHexColor.
        /// </summary>
        public string SignBgHexColor
        {
            get => (string)GetValue(SignBgHexColorProperty);
            set
            {
                if (Equals(SignBgHexColor, value)) return;
                SetValue(SignBgHexColorProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region SignBorderColor

        /// <summary>
        /// Property SignBorderColor.
        /// </summary>
        public Color SignBorderColor
        {
            get => (Color)GetValue(SignBorderColorProperty);
            set
            {
                if (Equals(SignBorderColor, value)) return;
                SetValue(SignBorderColorProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region SignBorderHexColor

        /// <summary>
        /// Property SignBorderHexColor.
        /// </summary>
        public string SignBorderHexColor
        {
            get => (string)GetValue(SignBorderHexColorProperty);
            set
            {
                if (Equals(SignBorderHexColor, value)) return;
                SetValue(SignBorderHexColorProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region SignTextColor

        /// <summary>
        /// Property SignTextColor.
        /// </summary>
        public Color SignTextColor
        {
            get => (Color)GetValue(SignTextColorProperty);
            set
            {
                if (Equals(SignTextColor, value)) return;
                SetValue(SignTextColorProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public RoadHeaderCompact()
        {
            // This must run before any property change reaches `OnPropertyChanged`, because that
            // method uses the named elements `RoadSignRect` and `RoadSignHex`, which
            // `InitializeComponent` creates.
            InitializeComponent();
        }

        /// <summary>
        /// Runs for every property change, including the nested changes that this method causes
        /// when it assigns `SignBgColor` or `SignBorderColor`. Those nested names match none of the
        /// branches, so the recursion stops there.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ShapeProperty.PropertyName)
            {
                // The comparison is case-sensitive. A null `Shape` counts as square and shows the
                // rectangle. The value "square" also shows the rectangle, while "Square", "hex" or
                // an empty string all show the hexagon instead.
                var isSquare = Shape?.Equals("square") ?? true;
                // Exactly one of the two sign elements is visible after a `Shape` change.
                RoadSignRect.IsVisible = isSquare;
                RoadSignHex.IsVisible = !isSquare;
            }

            if (propertyName == SignBgHexColorProperty.PropertyName)
            {
                // A null or empty code leaves `SignBgColor` at its last value instead of clearing
                // it. `Color.FromHex` turns, for example, "#FF0000" into opaque red.
                if(!string.IsNullOrEmpty(SignBgHexColor))
                    SignBgColor = Color.FromHex(SignBgHexColor);
            }

            // The fallback to the fill colour is only evaluated when SignBorderHexColor changes,
            // so a later change of SignBgHexColor does not reach the border. If both hex codes are
            // empty, SignBorderColor keeps bridator current value.
            if (propertyName == SignBorderHexColorProperty.PropertyName)
            {
                // The border's own code wins. For example, with a border code of "" and a
                // background code of "#00FF00", the border becomes green, matching the fill.
                if(!string.IsNullOrEmpty(SignBorderHexColor))
                    SignBorderColor = Color.FromHex(SignBorderHexColor);
                else if (!string.IsNullOrEmpty(SignBgHexColor))
                    SignBorderColor = Color.FromHex(SignBgHexColor);
            }
        }
    }
}
