using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Controls
{
    /// <summary>
    /// A header button over a body that shows only while the container is open; the button opens
    /// and closes it.
    /// </summary>
    [ContentProperty(nameof(Body))]
    public class CollapsibleContainer : ContentView
    {
        /// <summary>Bindable property of <see cref="Header"/>.</summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(CollapsibleContainer));

        /// <summary>Bindable property of <see cref="IsContainerOpen"/>.</summary>
        public static readonly BindableProperty IsContainerOpenProperty = BindableProperty.Create(nameof(IsContainerOpen), typeof(bool), typeof(CollapsibleContainer), false, BindingMode.TwoWay);

        private readonly ContentView _body = new ContentView();

        /// <summary>
        /// Initializes a new instance of the <see cref="CollapsibleContainer"/> class.
        /// </summary>
        public CollapsibleContainer()
        {
            var header = new Button();
            header.SetBinding(Button.TextProperty, new Binding(nameof(Header), source: this));
            header.Clicked += (sender, e) => IsContainerOpen = !IsContainerOpen;
            _body.SetBinding(IsVisibleProperty, new Binding(nameof(IsContainerOpen), source: this));
            Content = new StackLayout { Children = { header, _body } };
        }

        /// <summary>The view shown while the container is open.</summary>
        public View Body
        {
            get => _body.Content;
            set => _body.Content = value;
        }

        /// <summary>The text of the header button.</summary>
        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        /// <summary>Whether the body is shown.</summary>
        public bool IsContainerOpen
        {
            get => (bool)GetValue(IsContainerOpenProperty);
            set => SetValue(IsContainerOpenProperty, value);
        }
    }
}
