/*
 * Shows a route notification as a from/to pair of destinations wrapped around an inner
 * notification block. Values arrive through bindable properties, and the OnPropertyChanged
 * override routes each one by property name. Commands, button texts, details and the details
 * parameter are forwarded unchanged to _notificationBlock. Each destination goes through
 * InitializeDestination. That method fills either a junction sign control or a location label for
 * its end, then recomputes which of the four destination controls are visible.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedNotificationBlock : ContentView
    {
        #region Enums  
        /// <summary>
        /// Tells InitializeDestination which end to update, so one method can serve both the from
        /// and to control pairs.
        /// </summary>
        enum Direction { From, To }
        #endregion

        #region Bindable Properties

        /// <summary>
        /// Defaults to null. A null destination makes InitializeDestination return at once, so the
        /// from controls keep their last content and visibility.
        /// </summary>
        public static readonly BindableProperty DestinationFromProperty
             = BindableProperty.Create(nameof(DestinationFrom), typeof(DestinationModel),
                 typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        public static readonly BindableProperty DestinationToProperty
            = BindableProperty.Create(nameof(DestinationTo), typeof(DestinationModel),
                typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        public static readonly BindableProperty LeftCommandProperty
            = BindableProperty.Create(nameof(LeftCommand), typeof(ICommand),
                typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        public static readonly BindableProperty LeftTextProperty
            = BindableProperty.Create(nameof(LeftText), typeof(string),
                typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        /// <summary>
        /// Stored only to be passed on to the inner block's property of the same name. This control
        /// never reads it itself.
        /// </summary>
        public static readonly BindableProperty NotificationDetailsCommandParameterProperty
            = BindableProperty.Create(nameof(NotificationDetailsCommandParameter), typeof(object),
                typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        /// <summary>
        /// Holds the route details shown by the inner block. Like the other forwarded values, it is
        /// copied across in OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty NotificationDetailsProperty
            = BindableProperty.Create(nameof(NotificationDetails), typeof(RouteNotificationModel),
                typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        public static readonly BindableProperty RightCommandProperty
            = BindableProperty.Create(nameof(RightCommand), typeof(ICommand),
                typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);

        public static readonly BindableProperty RightTextProperty
           = BindableProperty.Create(nameof(RightText), typeof(string),
               typeof(ExtendedNotificationBlock), null, BindingMode.OneWay);
        #endregion

        #region Public properties      
        public DestinationModel DestinationFrom
        {
            get => (DestinationModel)GetValue(DestinationFromProperty);
            set
            {
                // object.Equals accepts nulls on either side and uses the model's own Equals. An
                // equal assignment therefore skips both SetValue and the forwarding logic.
                if (object.Equals(DestinationFrom, value)) return;
                SetValue(DestinationFromProperty, value);
                // The parameterless call relies on CallerMemberName to pass "DestinationFrom".
                // That equals DestinationFromProperty.PropertyName because the property was
                // registered with nameof, which is what the dispatch in OnPropertyChanged matches
                // on.
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationTo
        {
            get => (DestinationModel)GetValue(DestinationToProperty);
            set
            {
                if (object.Equals(DestinationTo, value)) return;
                SetValue(DestinationToProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand LeftCommand
        {
            get => (ICommand)GetValue(LeftCommandProperty);
            set
            {
                if (object.Equals(LeftCommand, value)) return;
                SetValue(LeftCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string LeftText
        {
            get => (string)GetValue(LeftTextProperty);
            set
            {
                // The ordinal comparison is case-sensitive. Changing "Ok" to "OK" still counts as
                // a new value and is forwarded to the inner block.
                if (string.Equals(LeftText, value, StringComparison.Ordinal)) return;
                SetValue(LeftTextProperty, value);
                OnPropertyChanged();
            }
        }

        public RouteNotificationModel NotificationDetails
        {
            get => (RouteNotificationModel)GetValue(NotificationDetailsProperty);
            set
            {
                if (object.Equals(NotificationDetails, value)) return;
                SetValue(NotificationDetailsProperty, value);
                OnPropertyChanged();
            }
        }

        public object NotificationDetailsCommandParameter
        {
            get => GetValue(NotificationDetailsCommandParameterProperty);
            set
            {
                if (object.Equals(NotificationDetailsCommandParameter, value)) return;
                SetValue(NotificationDetailsCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand RightCommand
        {
            get => (ICommand)GetValue(RightCommandProperty);
            set
            {
                if (object.Equals(RightCommand, value)) return;
                SetValue(RightCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string RightText
        {
            get => (string)GetValue(RightTextProperty);
            set
            {
                if (string.Equals(RightText, value, StringComparison.Ordinal)) return;
                SetValue(RightTextProperty, value);
                OnPropertyChanged();
            }
        }
        #endregion

        #region Constructors
        public ExtendedNotificationBlock()
        {
            // Creates the named XAML children (_notificationBlock and the four destination
            // controls) that OnPropertyChanged and the Set… helpers write to.
            InitializeComponent();
        }
        #endregion

        #region Protected Methods

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The base notification is raised first, so bindings and listeners see the change
            // before it is forwarded to child controls.
            base.OnPropertyChanged(propertyName);
            // Each branch handles one property and returns. Names that match none of them, such as
            // inherited layout properties, get only the base behaviour.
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

            if (propertyName == LeftCommandProperty.PropertyName)
            {
                // The inner block gets the command instance current at this moment. A later change
                // is only passed on when this property changes again.
                _notificationBlock.LeftCommand = LeftCommand;
                return;
            }

            if (propertyName == RightCommandProperty.PropertyName)
            {
                _notificationBlock.RightCommand = RightCommand;
                return;
            }

            if (propertyName == LeftTextProperty.PropertyName)
            {
                _notificationBlock.LeftText = LeftText;
                return;
            }

            if (propertyName == RightTextProperty.PropertyName)
            {
                _notificationBlock.RightText = RightText;
                return;
            }

            if (propertyName == NotificationDetailsCommandParameterProperty.PropertyName)
            {
                _notificationBlock.NotificationDetailsCommandParameter = NotificationDetailsCommandParameter;
                return;
            }

            if (propertyName == NotificationDetailsProperty.PropertyName)
            {
                _notificationBlock.NotificationDetails = NotificationDetails;
            }
        }
        #endregion

        #region Private Methods

        private void InitializeDestination(DestinationModel destination, Direction direction)
        {
            // Clearing a destination to null leaves the old text in place and skips SetVisibility,
            // so the previous layout stays.
            if (destination == null) return;

            switch (direction)
            {
                case Direction.From:
                    // Any type other than Junction, including types added later to
                    // DestinationType, is drawn with the location label control.
                    if (destination.Type == DestinationType.Junction)
                    {
                        SetJunctionBasedDestination(destination, _junctionFromControl);
                    }
                    else
                    {
                        SetLocationBasedDestination(destination, _locationFromControl);
                    }
                    break;
                case Direction.To:
                    if (destination.Type == DestinationType.Junction)
                    {
                        SetJunctionBasedDestination(destination, _junctionToControl);
                    }
                    else
                    {
                        SetLocationBasedDestination(destination, _locationToControl);
                    }
                    break;
            }

            // Runs after either end changes and looks at both current destinations, not only the
            // one just set.
            SetVisibility(destination.Type);
        }

        private void SetJunctionBasedDestination(DestinationModel destination, StreetIconLabelDisplay control)
        {
            // The name is set even when there is no junction model. In that case the sign fields
            // keep whatever values they had before.
            control.Text = destination.GetDestinationName();
            JunctionModel junction = destination.Junction;
            if (junction != null)
            {
                // The road supplies the abbreviation, shape and three colours of the sign drawn
                // next to the name.
                control.StreetAbbreviationText = junction.Road.RoadShortTxt;
                // The match is exact and case-sensitive. Only "square" gives the circle-on-square
                // background; "Square", an empty string or null all give the double circle.
                control.ShapeType = junction.Road.ShapeSign == "square" ? ShapeType.CircleSquareBackground : ShapeType.DoubleCircle;
                // Color.FromHex parses the road's hex strings. For example, "#FFCC00" gives an
                // opaque yellow background.
                control.ShapeBackgroundColor = Color.FromHex(junction.Road.BackgroundColorSign);
                control.ShapeBorderColor = Color.FromHex(junction.Road.BorderColorSign);
                control.StreetAbbreviationTextColor = Color.FromHex(junction.Road.FontColorSign);
            }
        }

        private void SetLocationBasedDestination(DestinationModel destination, RoundedButtonWithLabel control)
        {
            // A location end shows only its destination name, with no sign styling.
            control.Text = destination.GetDestinationName();
        }

        /// <summary>
        /// Each end shows the control kind matching its own destination type. An end without a
        /// destination follows the type of whichever destination was set last.
        /// </summary>
        private void SetVisibility(DestinationType type)
        {
            // Example: From is a junction and To is still null, so type is Junction and both ends
            // show junction controls. When To is later set to a location, toJunction becomes false
            // and the to end switches to the location label.
            bool fromJunction = (DestinationFrom?.Type ?? type) == DestinationType.Junction;
            bool toJunction = (DestinationTo?.Type ?? type) == DestinationType.Junction;
            // Each junction/location pair is set as exact opposites, so each end shows exactly one
            // of its two controls.
            _locationFromControl.IsVisible = !fromJunction;
            _locationToControl.IsVisible = !toJunction;
            _junctionFromControl.IsVisible = fromJunction;
            _junctionToControl.IsVisible = toJunction;
        }
        #endregion
    }
}
