using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Controls
{
    /// <summary>
    /// One webcam row of the list mode: text, viewing direction and kilometre; a tap runs
    /// <see cref="Command"/> with <see cref="CommandParameter"/>.
    /// </summary>
    public class ListCameraView : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListCameraView));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ListCameraView));

        public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(string), typeof(ListCameraView));

        public static readonly BindableProperty KilometersProperty = BindableProperty.Create(nameof(Kilometers), typeof(object), typeof(ListCameraView));

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ListCameraView));

        /// <summary>
        /// Builds the row.
        /// </summary>
        public ListCameraView()
        {
            var text = new Label { FontAttributes = FontAttributes.Bold };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var direction = new Label();
            direction.SetBinding(Label.TextProperty, new Binding(nameof(Direction), source: this));
            var kilometers = new Label();
            kilometers.SetBinding(Label.TextProperty, new Binding(nameof(Kilometers), stringFormat: "km {0}", source: this));

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Command?.Execute(CommandParameter);
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Padding = new Thickness(16, 8), Children = { text, direction, kilometers } };
        }

        /// <summary>
        /// The command run on a tap.
        /// </summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The parameter of <see cref="Command"/>.
        /// </summary>
        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// The viewing direction.
        /// </summary>
        public string Direction
        {
            get => (string)GetValue(DirectionProperty);
            set => SetValue(DirectionProperty, value);
        }

        /// <summary>
        /// The kilometre of the webcam.
        /// </summary>
        public object Kilometers
        {
            get => GetValue(KilometersProperty);
            set => SetValue(KilometersProperty, value);
        }

        /// <summary>
        /// The webcam's text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
