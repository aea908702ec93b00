using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Shows the current direction; a tap runs <see cref="Command"/> to switch it.
    /// </summary>
    public class DirectionSwitcher : ContentView
    {
        public static readonly BindableProperty DirectionNameProperty = BindableProperty.Create(nameof(DirectionName), typeof(string), typeof(DirectionSwitcher));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DirectionSwitcher));

        /// <summary>
        /// The direction name.
        /// </summary>
        public string DirectionName
        {
            get => (string)GetValue(DirectionNameProperty);
            set => SetValue(DirectionNameProperty, value);
        }

        /// <summary>
        /// The command.
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Builds the label and the tap handler.
        /// </summary>
        public DirectionSwitcher()
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(DirectionName), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Command?.Execute(null);
            GestureRecognizers.Add(tap);
            Content = label;
        }
    }
}
