/*
 * Drives a two-slot route picker whose start (From) and destination (To) halves each hold a
 * placeholder label, a junction sign view, a location button and a delete button. View models bind
 * destination models and commands through the bindable properties. Whenever DestinationFrom or
 * DestinationTo changes, the OnPropertyChanged override fills the junction or location view
 * according to the destination type, or falls back to the label when the value is null. The
 * fillers copy model data into the chosen view and then let SetVisibility show it alone in its
 * slot. Taps change no state here; they only forward to the bound commands.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartDestinationSelector
    {
        /// <summary>
        /// Selects which half of the control a helper works on. Every switch over it throws
        /// InvalidOperationException for any other value, which could only arrive through a cast.
        /// </summary>
        private enum Direction
        {
            From,
            To
        }

        #region bound properties

        /// <summary>
        /// None of these properties is registered with a default value, so each reads null until a
        /// binding or setter supplies one. The tap handlers guard against that with ?.
        /// </summary>
        public static readonly BindableProperty DeleteDestinationFromCommandProperty = BindableProperty.Create(
            "DeleteDestinationFromCommand",
            typeof(DelegateCommand),
            typeof(StartDestinationSelector));

        public static readonly BindableProperty DeleteDestinationToCommandProperty = BindableProperty.Create(
            "DeleteDestinationToCommand",
            typeof(DelegateCommand),
            typeof(StartDestinationSelector));

        /// <summary>
        /// Held as object so any bound value is accepted; it is unboxed as RoutePoint only when the
        /// From slot is tapped.
        /// </summary>
        public static readonly BindableProperty DestinationFromClickedCommandParameterProperty =
            BindableProperty.Create(
                "DestinationFromClickedCommandParameter",
                typeof(object),
                typeof(StartDestinationSelector));

        /// <summary>
        /// Typed with a nullable RoutePoint, while the tap handler always passes the non-null
        /// RoutePoint taken from the matching parameter property.
        /// </summary>
        public static readonly BindableProperty DestinationFromClickedCommandProperty = BindableProperty.Create(
            "DestinationFromClickedCommand",
            typeof(DelegateCommand<RoutePoint?>),
            typeof(StartDestinationSelector));

        /// <summary>
        /// Any change to this value triggers the From slot refresh in OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty DestinationFromProperty = BindableProperty.Create(
            "DestinationFrom",
            typeof(DestinationModel),
            typeof(StartDestinationSelector));

        public static readonly BindableProperty DestinationToClickedCommandParameterProperty = BindableProperty.Create(
            "DestinationToClickedCommandParameter",
            typeof(object),
            typeof(StartDestinationSelector));

        public static readonly BindableProperty DestinationToClickedCommandProperty = BindableProperty.Create(
            "DestinationToClickedCommand",
            typeof(DelegateCommand<RoutePoint?>),
            typeof(StartDestinationSelector));

        /// <summary>
        /// Any change to this value triggers the To slot refresh in OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty DestinationToProperty = BindableProperty.Create(
            "DestinationTo",
            typeof(DestinationModel),
            typeof(StartDestinationSelector));

        /// <summary>
        /// Run by SwapDestination_Tapped without a parameter.
        /// </summary>
        public static readonly BindableProperty SwapDestinationsCommandProperty = BindableProperty.Create(
            "SwapDestinationsCommand",
            typeof(DelegateCommand),
            typeof(StartDestinationSelector));

        #endregion

        #region constructors

        public StartDestinationSelector()
        {
            // Creates the named child views from XAML that the fill and visibility helpers write
            // to.
            InitializeComponent();
        }

        #endregion

        #region public properties

        public DelegateCommand DeleteDestinationFromCommand
        {
            get => (DelegateCommand) GetValue(DeleteDestinationFromCommandProperty);
            set
            {
                // Skips values that object.Equals finds identical, so assigning the same command
                // again raises no notification. Otherwise SetValue stores it and
                // OnPropertyChanged() reports the property under its own name through
                // CallerMemberName.
                if (Equals(DeleteDestinationFromCommand, value))
                {
                    return;
                }

                SetValue(DeleteDestinationFromCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public DelegateCommand DeleteDestinationToCommand
        {
            get => (DelegateCommand) GetValue(DeleteDestinationToCommandProperty);
            set
            {
                if (Equals(DeleteDestinationToCommand, value))
                {
                    return;
                }

                SetValue(DeleteDestinationToCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationFrom
        {
            get => (DestinationModel) GetValue(DestinationFromProperty);
            set
            {
                // The name reported by OnPropertyChanged() here is "DestinationFrom", which
                // matches DestinationFromProperty.PropertyName, so the override refreshes the From
                // slot.
                if (Equals(DestinationFrom, value))
                {
                    return;
                }

                SetValue(DestinationFromProperty, value);
                OnPropertyChanged();
            }
        }

        public DelegateCommand<RoutePoint?> DestinationFromClickedCommand
        {
            get => (DelegateCommand<RoutePoint?>) GetValue(DestinationFromClickedCommandProperty);
            set
            {
                if (Equals(DestinationFromClickedCommand, value))
                {
                    return;
                }

                SetValue(DestinationFromClickedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object DestinationFromClickedCommandParameter
        {
            get => GetValue(DestinationFromClickedCommandParameterProperty);
            set
            {
                // Compared with object.Equals, so a boxed RoutePoint equal in value to the current
                // one counts as unchanged.
                if (Equals(DestinationFromClickedCommandParameter, value))
                {
                    return;
                }

                SetValue(DestinationFromClickedCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationTo
        {
            get => (DestinationModel) GetValue(DestinationToProperty);
            set
            {
                // The reported name matches DestinationToProperty.PropertyName, so the To slot is
                // refreshed.
                if (Equals(DestinationTo, value))
                {
                    return;
                }

                SetValue(DestinationToProperty, value);
                OnPropertyChanged();
            }
        }

        public DelegateCommand<RoutePoint?> DestinationToClickedCommand
        {
            get => (DelegateCommand<RoutePoint?>) GetValue(DestinationToClickedCommandProperty);
            set
            {
                if (Equals(DestinationToClickedCommand, value))
                {
                    return;
                }

                SetValue(DestinationToClickedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object DestinationToClickedCommandParameter
        {
            get => GetValue(DestinationToClickedCommandParameterProperty);
            set
            {
                if (Equals(DestinationToClickedCommandParameter, value))
                {
                    return;
                }

                SetValue(DestinationToClickedCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public DelegateCommand SwapDestinationsCommand
        {
            get => (DelegateCommand) GetValue(SwapDestinationsCommandProperty);
            set
            {
                if (Equals(SwapDestinationsCommand, value))
                {
                    return;
                }

                SetValue(SwapDestinationsCommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Bindings and direct SetValue calls also arrive here with the bindable property's name,
        /// not only the CLR setters, so the slot refresh lives in this override. The base call
        /// still raises normal change notification for every property.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Example: a non-null DestinationFrom of type Junction fills _junctionDestinationFrom,
            // any other type fills _locationDestinationFrom, and null shows _labelFrom and hides
            // the delete button.
            if (propertyName == DestinationFromProperty.PropertyName)
            {
                if (DestinationFrom != null)
                {
                    if (DestinationFrom.Type == DestinationType.Junction)
                    {
                        SetJunctionBasedDestinationInformation(Direction.From);
                    }
                    else
                    {
                        SetLocationBasedDestinationInformation(Direction.From);
                    }
                }
                else
                {
                    // Passes the label itself as the chosen view, so SetVisibility shows only the
                    // placeholder.
                    SetVisibility(Direction.From, _labelFrom);
                }
            }
            else if (propertyName == DestinationToProperty.PropertyName)
            {
                // Mirrors the From branch for the destination slot.
                if (DestinationTo != null)
                {
                    if (DestinationTo.Type == DestinationType.Junction)
                    {
                        SetJunctionBasedDestinationInformation(Direction.To);
                    }
                    else
                    {
                        SetLocationBasedDestinationInformation(Direction.To);
                    }
                }
                else
                {
                    SetVisibility(Direction.To, _labelTo);
                }
            }
        }

        /// <summary>
        /// With no command bound, the tap does nothing.
        /// </summary>
        private void DeleteFromDestination_Tapped(object sender, EventArgs e)
        {
            DeleteDestinationFromCommand?.Execute();
        }

        private void DeleteToDestination_Tapped(object sender, EventArgs e)
        {
            DeleteDestinationToCommand?.Execute();
        }

        private void DestinationFrom_Tapped(object sender, EventArgs e)
        {
            // The bound parameter is unboxed as RoutePoint before it is passed, so it must hold a
            // boxed RoutePoint value.
            DestinationFromClickedCommand?.Execute((RoutePoint) DestinationFromClickedCommandParameter);
        }

        private void DestinationTo_Tapped(object sender, EventArgs e)
        {
            // Same unboxing rule as the From slot, using DestinationToClickedCommandParameter.
            DestinationToClickedCommand?.Execute((RoutePoint) DestinationToClickedCommandParameter);
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        private void SetJunctionBasedDestinationInformation(Direction direction)
        {
            // Resolves the junction model and its sign view for the requested slot, then copies
            // the name and road sign data into that view.
            JunctionModel junction;
            Common.Controls.StreetIconLabelDisplay junctionDestination;
            switch (direction)
            {
                case Direction.From:
                    junction = DestinationFrom.Junction;
                    junctionDestination = _junctionDestinationFrom;
                    break;
                case Direction.To:
                    junction = DestinationTo.Junction;
                    junctionDestination = _junctionDestinationTo;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            // With no junction on the model nothing is written and SetVisibility is not called, so
            // the slot keeps whatever view it showed before.
            if (junction != null)
            {
                junctionDestination.Text = junction.Name;
                junctionDestination.StreetAbbreviationText = junction.Road.RoadShortTxt;
                // Only the exact string "square" gives a square sign; any other value, including
                // null, gives a rectangle.
                junctionDestination.ShapeType = junction.Road.ShapeSign == "square" ? ShapeType.Square : ShapeType.Rectangle;
                // The three sign colours come from hex strings on the road model, parsed by
                // Color.FromHex.
                junctionDestination.ShapeBackgroundColor = Color.FromHex(junction.Road.BackgroundColorSign);
                junctionDestination.ShapeBorderColor = Color.FromHex(junction.Road.BorderColorSign);
                junctionDestination.StreetAbbreviationTextColor = Color.FromHex(junction.Road.FontColorSign);
                // Called last so the slot switches to the sign only after all of its fields are
                // filled.
                SetVisibility(direction, junctionDestination);
            }
        }

        /// <summary>
        /// The caller has already ruled out a null destination, so bridator name, colour and icon are
        /// read without checks.
        /// </summary>
        private void SetLocationBasedDestinationInformation(Direction direction)
        {
            // Picks the model and location button for the slot. Unlike the junction path there is
            // no inner null check, and the button is always made visible.
            DestinationModel destination;
            Common.Controls.RoundedButtonWithLabel locationDestination;
            switch (direction)
            {
                case Direction.From:
                    destination = DestinationFrom;
                    locationDestination = _locationDestinationFrom;
                    break;
                case Direction.To:
                    destination = DestinationTo;
                    locationDestination = _locationDestinationTo;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            locationDestination.Text = destination.Name;
            locationDestination.Color = destination.Color;
            locationDestination.IconSource = destination.ImageSource;
            SetVisibility(direction, locationDestination);
        }

        [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
        private void SetVisibility(Direction direction, View view)
        {
            // Shows exactly one of the slot's three views, chosen by reference equality with view,
            // and hides the other two. Example: passing _labelTo leaves only _labelTo visible and
            // hides _deleteToDestinationButton.
            switch (direction)
            {
                case Direction.From:
                    _labelFrom.IsVisible = _labelFrom.Equals(view);
                    _junctionDestinationFrom.IsVisible = _junctionDestinationFrom.Equals(view);
                    _locationDestinationFrom.IsVisible = _locationDestinationFrom.Equals(view);
                    // Derived from the two flags just set, so it must come after them. The delete
                    // button appears only while a junction or location is shown.
                    _deleteFromDestinationButton.IsVisible =
                        _junctionDestinationFrom.IsVisible || _locationDestinationFrom.IsVisible;
                    break;
                case Direction.To:
                    _labelTo.IsVisible = _labelTo.Equals(view);
                    _junctionDestinationTo.IsVisible = _junctionDestinationTo.Equals(view);
                    _locationDestinationTo.IsVisible = _locationDestinationTo.Equals(view);
                    _deleteToDestinationButton.IsVisible =
                        _junctionDestinationTo.IsVisible || _locationDestinationTo.IsVisible;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        private void SwapDestination_Tapped(object sender, EventArgs e)
        {
            // Swapping is left entirely to the bound command. Any redraw comes from the resulting
            // DestinationFrom and DestinationTo changes passing through OnPropertyChanged.
            SwapDestinationsCommand?.Execute();
        }

        #endregion
    }
}
