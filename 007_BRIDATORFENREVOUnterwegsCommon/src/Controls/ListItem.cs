using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// List row with a text; a tap runs <see cref="ClickCommand"/> with <see cref="ClickCommandParameter"/>.
    /// </summary>
    public class ListItem : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ListItem));

        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(ListItem));

        public static readonly BindableProperty ClickCommandParameterProperty = BindableProperty.Create(nameof(ClickCommandParameter), typeof(object), typeof(ListItem));

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The click command.
        /// </summary>
        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        /// The click command parameter.
        /// </summary>
        public object ClickCommandParameter
        {
            get => GetValue(ClickCommandParameterProperty);
            set => SetValue(ClickCommandParameterProperty, value);
        }

        /// <summary>
        /// Builds the label and the tap handler.
        /// </summary>
        public ListItem()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => ClickCommand?.Execute(ClickCommandParameter);
            GestureRecognizers.Add(tap);
            Content = label;
        }
    }
}
