using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Base of the street event rows: header, subheader, icon, kilometre and speed limit above the
    /// <see cref="ChildView"/> of the subclass; a tap runs <see cref="Command"/>.
    /// </summary>
    public class StreetEventBase : TappableIconView
    {
        public static readonly BindableProperty ChildViewProperty = BindableProperty.Create(nameof(ChildView), typeof(View), typeof(StreetEventBase));

        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(StreetEventBase));

        public static readonly BindableProperty SubheaderTextProperty = BindableProperty.Create(nameof(SubheaderText), typeof(string), typeof(StreetEventBase));

        public static readonly BindableProperty KmFromTextProperty = BindableProperty.Create(nameof(KmFromText), typeof(string), typeof(StreetEventBase));

        public static readonly BindableProperty SpeedLimitProperty = BindableProperty.Create(nameof(SpeedLimit), typeof(string), typeof(StreetEventBase));

        /// <summary>
        /// The child view.
        /// </summary>
        public View ChildView
        {
            get => (View)GetValue(ChildViewProperty);
            set => SetValue(ChildViewProperty, value);
        }

        /// <summary>
        /// The header text.
        /// </summary>
        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        /// <summary>
        /// The subheader text.
        /// </summary>
        public string SubheaderText
        {
            get => (string)GetValue(SubheaderTextProperty);
            set => SetValue(SubheaderTextProperty, value);
        }

        /// <summary>
        /// The km from text.
        /// </summary>
        public string KmFromText
        {
            get => (string)GetValue(KmFromTextProperty);
            set => SetValue(KmFromTextProperty, value);
        }

        /// <summary>
        /// The speed limit.
        /// </summary>
        public string SpeedLimit
        {
            get => (string)GetValue(SpeedLimitProperty);
            set => SetValue(SpeedLimitProperty, value);
        }

        /// <summary>
        /// Builds the header lines and the place for the child view.
        /// </summary>
        public StreetEventBase()
        {
            var icon = new CustomImage { WidthRequest = 32, HeightRequest = 32 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            var header = new Label();
            header.SetBinding(Label.TextProperty, new Binding(nameof(HeaderText), source: this));
            var subheader = new Label();
            subheader.SetBinding(Label.TextProperty, new Binding(nameof(SubheaderText), source: this));
            var km = new Label();
            km.SetBinding(Label.TextProperty, new Binding(nameof(KmFromText), source: this));
            var child = new ContentView();
            child.SetBinding(ContentProperty, new Binding(nameof(ChildView), source: this));
            Content = new StackLayout { Children = { icon, header, subheader, km, child } };
        }
    }
}
