using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Small tag with one or two texts.
    /// </summary>
    public class Tag : ContentView
    {
        public static readonly BindableProperty MessageText1Property = BindableProperty.Create(nameof(MessageText1), typeof(string), typeof(Tag));

        public static readonly BindableProperty MessageText2Property = BindableProperty.Create(nameof(MessageText2), typeof(string), typeof(Tag));

        /// <summary>
        /// The message text1.
        /// </summary>
        public string MessageText1
        {
            get => (string)GetValue(MessageText1Property);
            set => SetValue(MessageText1Property, value);
        }

        /// <summary>
        /// The message text2.
        /// </summary>
        public string MessageText2
        {
            get => (string)GetValue(MessageText2Property);
            set => SetValue(MessageText2Property, value);
        }

        /// <summary>
        /// Builds the two labels.
        /// </summary>
        public Tag()
        {
            var text1 = new Label();
            text1.SetBinding(Label.TextProperty, new Binding(nameof(MessageText1), source: this));
            var text2 = new Label();
            text2.SetBinding(Label.TextProperty, new Binding(nameof(MessageText2), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { text1, text2 } };
        }
    }
}
