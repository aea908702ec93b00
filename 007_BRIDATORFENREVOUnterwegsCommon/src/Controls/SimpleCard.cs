using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Card that shows <see cref="CardContent"/>.
    /// </summary>
    [ContentProperty(nameof(CardContent))]
    public class SimpleCard : ContentView
    {
        public static readonly BindableProperty CardContentProperty = BindableProperty.Create(nameof(CardContent), typeof(View), typeof(SimpleCard));

        /// <summary>
        /// The card content.
        /// </summary>
        public View CardContent
        {
            get => (View)GetValue(CardContentProperty);
            set => SetValue(CardContentProperty, value);
        }

        /// <summary>
        /// Frame that holds the card content.
        /// </summary>
        protected readonly Frame _frame;

        /// <summary>
        /// Shows <see cref="CardContent"/> in a frame.
        /// </summary>
        public SimpleCard()
        {
            _frame = new Frame { HasShadow = false };
            _frame.SetBinding(ContentProperty, new Binding(nameof(CardContent), source: this));
            Content = _frame;
        }
    }
}
