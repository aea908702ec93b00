// Stands in for Xamarin.Forms.Maps.Pin, PinType and PinClickedEventArgs.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A marked place on a map; the host reports taps on it through <see cref="SendMarkerClick"/>.
    /// </summary>
    public class Pin : Element
    {
        /// <summary>Bindable <see cref="Label"/>.</summary>
        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin));

        /// <summary>Bindable <see cref="Address"/>.</summary>
        public static readonly BindableProperty AddressProperty =
            BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin));

        /// <summary>Bindable <see cref="Position"/>.</summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));

        /// <summary>Bindable <see cref="Type"/>.</summary>
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);

        /// <summary>Raised when the pin's marker is tapped.</summary>
        public event EventHandler<PinClickedEventArgs> MarkerClicked;

        /// <summary>Title of the pin.</summary>
        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        /// <summary>Address shown under the title.</summary>
        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        /// <summary>Where the pin stands.</summary>
        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        /// <summary>Kind of place.</summary>
        public PinType Type
        {
            get => (PinType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        /// <summary>
        /// Reports a tap on the marker; returns whether a handler asked to hide the info window.
        /// </summary>
        public bool SendMarkerClick()
        {
            var args = new PinClickedEventArgs();
            MarkerClicked?.Invoke(this, args);
            return args.HideInfoWindow;
        }
    }

    /// <summary>
    /// Data of a pin tap.
    /// </summary>
    public class PinClickedEventArgs : EventArgs
    {
        /// <summary>Set by a handler to hide the pin's info window.</summary>
        public bool HideInfoWindow { get; set; }
    }

    /// <summary>
    /// Kind of place a pin marks.
    /// </summary>
    public enum PinType
    {
        /// <summary>Any place.</summary>
        Generic,
        /// <summary>A named place.</summary>
        Place,
        /// <summary>A place the user saved.</summary>
        SavedPin,
        /// <summary>A search result.</summary>
        SearchResult
    }
}
