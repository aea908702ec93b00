using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Snack bar at the bottom of a page: shows a message and an optional command text, and hides
    /// itself after <see cref="Timeout"/> milliseconds.
    /// </summary>
    public class SnackBar : ContentView
    {
        public static readonly BindableProperty MessageProperty = BindableProperty.Create(nameof(Message), typeof(string), typeof(SnackBar));

        public static readonly BindableProperty CommandTextProperty = BindableProperty.Create(nameof(CommandText), typeof(string), typeof(SnackBar));

        public static readonly BindableProperty SnackBarCommandProperty = BindableProperty.Create(nameof(SnackBarCommand), typeof(ICommand), typeof(SnackBar));

        public static readonly BindableProperty TimeoutProperty = BindableProperty.Create(nameof(Timeout), typeof(int), typeof(SnackBar));

        /// <summary>
        /// The message.
        /// </summary>
        public string Message
        {
            get => (string)GetValue(MessageProperty);
            set => SetValue(MessageProperty, value);
        }

        /// <summary>
        /// The command text.
        /// </summary>
        public string CommandText
        {
            get => (string)GetValue(CommandTextProperty);
            set => SetValue(CommandTextProperty, value);
        }

        /// <summary>
        /// The snack bar command.
        /// </summary>
        public ICommand SnackBarCommand
        {
            get => (ICommand)GetValue(SnackBarCommandProperty);
            set => SetValue(SnackBarCommandProperty, value);
        }

        /// <summary>
        /// Time in milliseconds until the bar hides; 0 keeps it shown.
        /// </summary>
        public int Timeout
        {
            get => (int)GetValue(TimeoutProperty);
            set => SetValue(TimeoutProperty, value);
        }

        /// <summary>
        /// Builds the message label and the command label.
        /// </summary>
        public SnackBar()
        {
            var message = new Label();
            message.SetBinding(Label.TextProperty, new Binding(nameof(Message), source: this));
            var command = new Label();
            command.SetBinding(Label.TextProperty, new Binding(nameof(CommandText), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                SnackBarCommand?.Execute(null);
                IsVisible = false;
            };
            command.GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { message, command } };
        }

        /// <summary>
        /// Starts the hide timer each time the bar becomes visible.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsVisibleProperty.PropertyName && IsVisible && Timeout > 0)
            {
                var message = Message;
                Device.StartTimer(TimeSpan.FromMilliseconds(Timeout), () =>
                {
                    // A newer message restarts its own timer, so only the message shown at start is hidden.
                    if (Message == message)
                    {
                        IsVisible = false;
                    }

                    return false;
                });
            }
        }
    }
}
