using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Entry with a description above it. Subclasses react to typing by overriding
    /// <see cref="OnCustomEntryTextChanged"/>.
    /// </summary>
    public class CustomEntry : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntry), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(CustomEntry));

        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(CustomEntry), true);

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The description.
        /// </summary>
        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        /// <summary>
        /// Whether the keyboard offers word suggestions.
        /// </summary>
        public bool IsTextPredictionEnabled
        {
            get => (bool)GetValue(IsTextPredictionEnabledProperty);
            set => SetValue(IsTextPredictionEnabledProperty, value);
        }

        /// <summary>
        /// Icon beside the entry; subclasses show it while they offer suggestions.
        /// </summary>
        protected readonly CustomImage ToggleKeyboardIcon;

        /// <summary>
        /// Builds the description, the entry and the icon.
        /// </summary>
        public CustomEntry()
        {
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding(nameof(Description), source: this));
            var entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            entry.SetBinding(IsEnabledProperty, new Binding(nameof(IsEnabled), source: this));
            entry.SetBinding(Entry.IsTextPredictionEnabledProperty, new Binding(nameof(IsTextPredictionEnabled), source: this));
            entry.TextChanged += OnCustomEntryTextChanged;
            ToggleKeyboardIcon = new CustomImage { IsVisible = false, WidthRequest = 24, HeightRequest = 24 };
            Content = new StackLayout
            {
                Children =
                {
                    description,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, ToggleKeyboardIcon } }
                }
            };
        }

        /// <summary>
        /// Called whenever the entry's text changes.
        /// </summary>
        public virtual void OnCustomEntryTextChanged(object sender, TextChangedEventArgs e)
        {
        }
    }
}
