using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Block header with a title and a "show all" link that runs <see cref="ShowAllCommand"/>,
    /// above <see cref="BlockContent"/>.
    /// </summary>
    [ContentProperty(nameof(BlockContent))]
    public class InformationBlock : ContentView
    {
        public static readonly BindableProperty BlockContentProperty = BindableProperty.Create(nameof(BlockContent), typeof(View), typeof(InformationBlock));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(InformationBlock));

        public static readonly BindableProperty ShowAllCommandProperty = BindableProperty.Create(nameof(ShowAllCommand), typeof(ICommand), typeof(InformationBlock));

        public static readonly BindableProperty IsShowAllVisibleProperty = BindableProperty.Create(nameof(IsShowAllVisible), typeof(bool), typeof(InformationBlock));

        /// <summary>
        /// The title.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The show all command.
        /// </summary>
        public ICommand ShowAllCommand
        {
            get => (ICommand)GetValue(ShowAllCommandProperty);
            set => SetValue(ShowAllCommandProperty, value);
        }

        /// <summary>
        /// The is show all visible.
        /// </summary>
        public bool IsShowAllVisible
        {
            get => (bool)GetValue(IsShowAllVisibleProperty);
            set => SetValue(IsShowAllVisibleProperty, value);
        }

        /// <summary>
        /// The content below the header.
        /// </summary>
        public View BlockContent
        {
            get => (View)GetValue(BlockContentProperty);
            set => SetValue(BlockContentProperty, value);
        }

        /// <summary>
        /// Builds the title and the link.
        /// </summary>
        public InformationBlock()
        {
            var title = new Label();
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            var showAll = new Label { Text = TranslationHelper.GetResource(TranslationKeys.Show) };
            showAll.SetBinding(IsVisibleProperty, new Binding(nameof(IsShowAllVisible), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => ShowAllCommand?.Execute(null);
            showAll.GestureRecognizers.Add(tap);
            var body = new ContentView();
            body.SetBinding(ContentProperty, new Binding(nameof(BlockContent), source: this));
            Content = new StackLayout { Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, showAll } }, body } };
        }
    }
}
