using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Base of the controls that show <see cref="IconSource"/> and, when tapped, run
    /// <see cref="Command"/> with <see cref="CommandParameter"/>.
    /// </summary>
    public abstract class TappableIconView : ContentView
    {
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(TappableIconView));

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TappableIconView));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TappableIconView));

        /// <summary>
        /// The icon source.
        /// </summary>
        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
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
        /// The command parameter.
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Adds the tap handler, before any tap gesture the page adds.
        /// </summary>
        protected TappableIconView()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnTapped();
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Runs <see cref="Command"/> with <see cref="CommandParameter"/>.
        /// </summary>
        protected virtual void OnTapped()
        {
            Command?.Execute(CommandParameter);
        }
    }
}
