using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Button with a text and an optional icon. A selectable button toggles
    /// <see cref="IsSelected"/> on each tap; then <see cref="Command"/> runs and
    /// <see cref="Clicked"/> is raised.
    /// </summary>
    public class CustomButton : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CustomButton), -1d);

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(CustomButton));

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty IsInAccessibleTreeProperty = BindableProperty.Create(nameof(IsInAccessibleTree), typeof(bool), typeof(CustomButton), true);

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CustomButton), default(bool), BindingMode.TwoWay);

        public static readonly BindableProperty IsSelectableProperty = BindableProperty.Create(nameof(IsSelectable), typeof(bool), typeof(CustomButton));

        public static readonly BindableProperty OldColorProperty = BindableProperty.Create(nameof(OldColor), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty TextLineBreakModeProperty = BindableProperty.Create(nameof(TextLineBreakMode), typeof(LineBreakMode), typeof(CustomButton), LineBreakMode.WordWrap);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CustomButton));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(CustomButton));

        /// <summary>
        /// Raised after each tap.
        /// </summary>
        public event EventHandler Clicked;

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The font size of the text; -1 keeps the default.
        /// </summary>
        [Xamarin.Forms.TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// The font attributes of the text.
        /// </summary>
        [Xamarin.Forms.TypeConverter(typeof(FontAttributesConverter))]
        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        /// <summary>
        /// The font family.
        /// </summary>
        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        /// <summary>
        /// The is in accessible tree.
        /// </summary>
        public bool IsInAccessibleTree
        {
            get => (bool)GetValue(IsInAccessibleTreeProperty);
            set => SetValue(IsInAccessibleTreeProperty, value);
        }

        /// <summary>
        /// The is selected.
        /// </summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// The is selectable.
        /// </summary>
        public bool IsSelectable
        {
            get => (bool)GetValue(IsSelectableProperty);
            set => SetValue(IsSelectableProperty, value);
        }

        /// <summary>
        /// The colour in the icon that is replaced.
        /// </summary>
        public string OldColor
        {
            get => (string)GetValue(OldColorProperty);
            set => SetValue(OldColorProperty, value);
        }

        /// <summary>
        /// The icon source.
        /// </summary>
        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// The text line break mode.
        /// </summary>
        public LineBreakMode TextLineBreakMode
        {
            get => (LineBreakMode)GetValue(TextLineBreakModeProperty);
            set => SetValue(TextLineBreakModeProperty, value);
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
            get => (object)GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Builds the icon, the label and the tap handler.
        /// </summary>
        public CustomButton()
        {
            var icon = new CustomImage { WidthRequest = 20, HeightRequest = 20 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(OldColor), source: this));
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(IconSource), source: this)); // placeholder
            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            label.SetBinding(Label.LineBreakModeProperty, new Binding(nameof(TextLineBreakMode), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (IsSelectable)
                {
                    IsSelected = !IsSelected;
                }

                Command?.Execute(CommandParameter);
                Clicked?.Invoke(this, EventArgs.Empty);
            };
            GestureRecognizers.Add(tap);
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, label } };
        }
    }
}
