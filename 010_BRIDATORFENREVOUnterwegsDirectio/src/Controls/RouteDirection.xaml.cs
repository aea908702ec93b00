/*
 * Shows a route as a from and a to destination with an arrow between them and an optional distance
 * in kilometres. Six bindable properties feed the view, and the overridden OnPropertyChanged
 * reacts to each change by property name and writes into named child controls. A destination
 * change picks a control by destination type: a street-sign control for a junction, a rounded
 * button for any other location. It fills that control and shows it while hiding its counterpart
 * for the same end. Once both ends are set, a translated help text naming both destinations is
 * attached for accessibility.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteDirection : ContentView
    {
        /// <summary>
        /// All six properties are one-way and start at their type's default; their registered names
        /// are what OnPropertyChanged compares against to choose a branch.
        /// </summary>
        public static readonly BindableProperty ArrowStyleProperty = BindableProperty.Create("ArrowStyle", typeof(Style), typeof(RouteDirection), default(Style), BindingMode.OneWay);
        public static readonly BindableProperty DestinationFromProperty = BindableProperty.Create("DestinationFrom", typeof(DestinationModel), typeof(RouteDirection), default(DestinationModel), BindingMode.OneWay);
        public static readonly BindableProperty DestinationToProperty = BindableProperty.Create("DestinationTo", typeof(DestinationModel), typeof(RouteDirection), default(DestinationModel), BindingMode.OneWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColorProperty", typeof(Color), typeof(RouteDirection), default(Color), BindingMode.OneWay);
        public static readonly BindableProperty TotalDistanceInMeterProperty = BindableProperty.Create("TotalDistanceInMeter", typeof(int), typeof(RouteDirection), default(int), BindingMode.OneWay);
        public static readonly BindableProperty TotalDistanceInMeterStyleProperty = BindableProperty.Create("TotalDistanceInMeterStyle", typeof(Style), typeof(RouteDirection), default(Style), BindingMode.OneWay);

        /// <summary>
        /// InitializeComponent creates the named children (Arrow, Distance, RouteFrom, RouteTo and
        /// the two street controls) that the change handlers write into, so it must run before any
        /// property is applied.
        /// </summary>
        public RouteDirection()
        {
            InitializeComponent();
        }

        public Style ArrowStyle
        {
            get => (Style)GetValue(ArrowStyleProperty);
            set
            {
                // An equal value returns early, so neither SetValue nor the explicit notification
                // runs and the child controls are left untouched.
                if (Equals(ArrowStyle, value))
                {
                    return;
                }

                SetValue(ArrowStyleProperty, value);
                OnPropertyChanged(nameof(ArrowStyle));
            }
        }

        public DestinationModel DestinationFrom
        {
            get => (DestinationModel)GetValue(DestinationFromProperty);
            set
            {
                if (Equals(DestinationFrom, value))
                {
                    return;
                }

                SetValue(DestinationFromProperty, value);
                OnPropertyChanged(nameof(DestinationFrom));
            }
        }

        public DestinationModel DestinationTo
        {
            get => (DestinationModel)GetValue(DestinationToProperty);
            set
            {
                if (Equals(DestinationTo, value))
                {
                    return;
                }

                SetValue(DestinationToProperty, value);
                OnPropertyChanged(nameof(DestinationTo));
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

        public int TotalDistanceInMeter
        {
            get => (int)GetValue(TotalDistanceInMeterProperty);
            set
            {
                if (TotalDistanceInMeter == value)
                {
                    return;
                }

                SetValue(TotalDistanceInMeterProperty, value);
                OnPropertyChanged(nameof(TotalDistanceInMeter));
            }
        }

        public Style TotalDistanceInMeterStyle
        {
            get => (Style)GetValue(TotalDistanceInMeterStyleProperty);
            set
            {
                if (Equals(TotalDistanceInMeterStyle, value))
                {
                    return;
                }

                SetValue(TotalDistanceInMeterStyleProperty, value);
                OnPropertyChanged(nameof(TotalDistanceInMeterStyle));
            }
        }

        /// <summary>
        /// Bindings and styles assign values through SetValue, which calls this method with the
        /// registered property name without going through the CLR setters. For that reason every
        /// reaction to a property change lives here rather than in the setters. Each branch handles
        /// one name and returns; a name that matches no branch only reaches the base call.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == DestinationFromProperty.PropertyName)
            {
                InitializeDestination(DestinationFrom, Direction.From);
                return;
            }
            if (propertyName == DestinationToProperty.PropertyName)
            {
                InitializeDestination(DestinationTo, Direction.To);
                return;
            }
            if (propertyName == ArrowStyleProperty.PropertyName)
            {
                Arrow.Style = ArrowStyle;
                return;
            }
            if (propertyName == TotalDistanceInMeterProperty.PropertyName)
            {
                if (TotalDistanceInMeter > 0)
                {
                    // Meters become kilometres rounded to one decimal: 1234 gives 1.234, then 1.2,
                    // shown as "1.2 km"; 2000 gives 2.0, and the "0.#" format drops the zero to
                    // show "2 km". The decimal separator follows the current culture.
                    var distanceInKilometer = Math.Round((double)TotalDistanceInMeter / 1000, 1);
                    Distance.Text = $"{distanceInKilometer:0.#} km";
                    Distance.IsVisible = true;
                    return;
                }
                // A zero or negative distance hides the label and leaves bridator old text in place.
                Distance.IsVisible = false;
                return;
            }
            if (propertyName == TotalDistanceInMeterStyleProperty.PropertyName)
            {
                Distance.Style = TotalDistanceInMeterStyle;
                return;
            }
            if (propertyName == TextColorProperty.PropertyName)
            {
                // One colour is applied to both the junction and the location controls of each
                // end, so it holds whichever of them is visible; the arrow and distance label keep
                // their styles.
                RouteFrom.TextColor = TextColor;
                RouteTo.TextColor = TextColor;
                RouteFromStreets.TextColor = TextColor;
                RouteToStreets.TextColor = TextColor;
                return;
            }
        }

        /// <summary>
        /// Names are cut to the shared maximum display length before being shown, so long
        /// destination names do not stretch the row.
        /// </summary>
        private string FormatText(string text)
        {
            return text.TruncateAndAppendDots(Constant.MaxDestinationNameDisplayLength);
        }

        /// <summary>
        /// Fills either the From or the To column from one destination; the direction only selects
        /// which pair of controls is written.
        /// </summary>
        private void InitializeDestination(DestinationModel destination, Direction direction)
        {
            // A null destination returns before any control or visibility change, so that end
            // keeps whatever it showed before.
            if (destination == null)
            {
                return;
            }

            switch (direction)
            {
                case Direction.From:
                    if (destination.Type == DestinationType.Junction)
                    {
                        SetJunctionBasedDestination(destination, RouteFromStreets);
                    }
                    else
                    {
                        SetLocationBasedDestination(destination, RouteFrom);
                    }
                    break;
                case Direction.To:
                    if (destination.Type == DestinationType.Junction)
                    {
                        SetJunctionBasedDestination(destination, RouteToStreets);
                    }
                    else
                    {
                        SetLocationBasedDestination(destination, RouteTo);
                    }
                    break;
            }
            // Visibility of each column follows the type of its own destination, so each end
            // shows its own icon or road sign.
            SetVisibility(destination.Type, direction);
        }

        /// <summary>
        /// The help text is built only when both ends are set, with the from name as the first and
        /// the to name as the second format argument. Both fill methods call this, so the text is
        /// rebuilt after every destination change and always names the latest pair.
        /// </summary>
        private void SetAccessibilityText()
        {
            if ((DestinationFrom != null) && (DestinationTo != null))
            {
                string accessibilitytxt = string.Format(TranslationHelper.GetResource(TranslationKeys.RouteDirection), DestinationFrom.GetDestinationName(), DestinationTo.GetDestinationName());
                AutomationProperties.SetHelpText(this, accessibilitytxt);
            }
        }

        /// <summary>
        /// Junction destinations show the name beside a road sign whose text, shape and colours
        /// come from the junction's road.
        /// </summary>
        private void SetJunctionBasedDestination(DestinationModel destination, StreetIconLabelDisplay control)
        {
            control.Text = FormatText(destination.GetDestinationName());
            SetAccessibilityText();
            var junction = destination.Junction;
            // Without a junction, only the name is updated and the sign keeps bridator current shape
            // and colours.
            if (junction != null)
            {
                // When a junction is present, bridator Road is used without a null check.
                control.StreetAbbreviationText = junction.Road.RoadShortTxt;
                // Only the exact value "square" selects the European sign shape; any other value,
                // including null, falls back to the Austrian shape.
                control.ShapeType = junction.Road.ShapeSign == "square" ? ShapeType.EuropeanStreet : ShapeType.AustrianStreet;
                // The sign colours are hex strings from the road data, converted with
                // Color.FromHex for the background, border and abbreviation text.
                control.ShapeBackgroundColor = Color.FromHex(junction.Road.BackgroundColorSign);
                control.ShapeBorderColor = Color.FromHex(junction.Road.BorderColorSign);
                control.StreetAbbreviationTextColor = Color.FromHex(junction.Road.FontColorSign); ;
            }
        }

        /// <summary>
        /// Location destinations show the name on a rounded button with the destination's icon and
        /// colour.
        /// </summary>
        private void SetLocationBasedDestination(DestinationModel destination, RoundedButtonWithLabel control)
        {
            control.Text = FormatText(destination.GetDestinationName());
            SetAccessibilityText();
            // A default colour counts as not set and keeps the button's current colour; the icon
            // source, by contrast, is assigned on every call.
            if (destination.Color != default)
            {
                control.Color = destination.Color;
            }
            control.IconSource = destination.ImageSource;
        }

        private void SetVisibility(DestinationType type, Direction direction)
        {
            // Within each end exactly one of the two controls is visible: the street control for a
            // junction, the rounded button for any other type.
            if (direction == Direction.From)
            {
                RouteFrom.IsVisible = type != DestinationType.Junction;
                RouteFromStreets.IsVisible = type == DestinationType.Junction;
            }
            else
            {
                RouteTo.IsVisible = type != DestinationType.Junction;
                RouteToStreets.IsVisible = type == DestinationType.Junction;
            }
        }

        /// <summary>
        /// Selects which end of the route, and so which pair of controls, a destination update
        /// targets.
        /// </summary>
        private enum Direction
        {
            From,
            To
        }
    }
}
