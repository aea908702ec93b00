using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Card that shows <see cref="CardContent"/>; a tap runs <see cref="ClickCommand"/>.
    /// </summary>
    [ContentProperty(nameof(CardContent))]
    public class MessageCard : ContentView
    {
        public static readonly BindableProperty CardContentProperty = BindableProperty.Create(nameof(CardContent), typeof(View), typeof(MessageCard));

        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(MessageCard));

        /// <summary>
        /// The card content.
        /// </summary>
        public View CardContent
        {
            get => (View)GetValue(CardContentProperty);
            set => SetValue(CardContentProperty, value);
        }

        /// <summary>
        /// The click command.
        /// </summary>
        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        private readonly Frame _frame;

        /// <summary>
        /// Shows <see cref="CardContent"/> in a frame.
        /// </summary>
        public MessageCard()
        {
            _frame = new Frame { HasShadow = false };
            _frame.SetBinding(ContentProperty, new Binding(nameof(CardContent), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => ClickCommand?.Execute(null);
            _frame.GestureRecognizers.Add(tap);
            Content = _frame;
        }
    }
}
