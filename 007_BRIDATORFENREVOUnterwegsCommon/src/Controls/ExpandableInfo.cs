using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// A title that shows or hides <see cref="InfoContent"/> when tapped.
    /// </summary>
    public class ExpandableInfo : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ExpandableInfo));

        public static readonly BindableProperty InfoContentProperty = BindableProperty.Create(nameof(InfoContent), typeof(View), typeof(ExpandableInfo));

        /// <summary>
        /// The title.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The content shown while expanded.
        /// </summary>
        public View InfoContent
        {
            get => (View)GetValue(InfoContentProperty);
            set => SetValue(InfoContentProperty, value);
        }

        /// <summary>
        /// Builds the title and the collapsed content.
        /// </summary>
        public ExpandableInfo()
        {
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var info = new ContentView { IsVisible = false };
            info.SetBinding(ContentProperty, new Binding(nameof(InfoContent), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => info.IsVisible = !info.IsVisible;
            title.GestureRecognizers.Add(tap);
            Content = new StackLayout { Children = { title, info } };
        }
    }
}
