using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Road sign with the road's short name (e.g. A1).
    /// </summary>
    public class StreetIcon : ContentView
    {
        public static readonly BindableProperty HighwayNameProperty = BindableProperty.Create(nameof(HighwayName), typeof(string), typeof(StreetIcon));

        public static readonly BindableProperty StreetTypeProperty = BindableProperty.Create(nameof(StreetType), typeof(StreetType), typeof(StreetIcon));

        public static readonly BindableProperty SizeProperty = BindableProperty.Create(nameof(Size), typeof(ComponentSize), typeof(StreetIcon));

        /// <summary>
        /// The highway name.
        /// </summary>
        public string HighwayName
        {
            get => (string)GetValue(HighwayNameProperty);
            set => SetValue(HighwayNameProperty, value);
        }

        /// <summary>
        /// The street type.
        /// </summary>
        public StreetType StreetType
        {
            get => (StreetType)GetValue(StreetTypeProperty);
            set => SetValue(StreetTypeProperty, value);
        }

        /// <summary>
        /// The size.
        /// </summary>
        public ComponentSize Size
        {
            get => (ComponentSize)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        /// <summary>
        /// Builds the label with the road name.
        /// </summary>
        public StreetIcon()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(HighwayName), source: this));
            Content = new Frame { Padding = new Thickness(4, 0), HasShadow = false, Content = label };
        }
    }
}
