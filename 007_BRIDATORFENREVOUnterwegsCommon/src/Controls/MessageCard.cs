using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Card that shows <see cref="CardContent"/>; a tap runs <see cref="ClickCommand"/>.
    /// </summary>
    public class MessageCard : SimpleCard
    {
        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(MessageCard));

        /// <summary>
        /// The click command.
        /// </summary>
        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        /// <summary>
        /// Adds the tap handler to the frame.
        /// </summary>
        public MessageCard()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => ClickCommand?.Execute(null);
            _frame.GestureRecognizers.Add(tap);
        }
    }
}
