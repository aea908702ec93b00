using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Input field with an icon. When not editable or not active, a tap runs <see cref="Command"/> instead of
    /// opening the keyboard.
    /// </summary>
    public class InputField : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputField), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(InputField));

        public static readonly BindableProperty HighwayNameProperty = BindableProperty.Create(nameof(HighwayName), typeof(string), typeof(InputField));

        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(InputField));

        public static readonly BindableProperty IconOldColorProperty = BindableProperty.Create(nameof(IconOldColor), typeof(string), typeof(InputField));

        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(InputField), true);

        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(InputField), true);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(InputField));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(InputField));

        /// <summary>
        /// The text.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The placeholder text.
        /// </summary>
        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        /// <summary>
        /// Short name of the road the field refers to; shown as a road sign when set.
        /// </summary>
        public string HighwayName
        {
            get => (string)GetValue(HighwayNameProperty);
            set => SetValue(HighwayNameProperty, value);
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
        /// The icon old color.
        /// </summary>
        public string IconOldColor
        {
            get => (string)GetValue(IconOldColorProperty);
            set => SetValue(IconOldColorProperty, value);
        }

        /// <summary>
        /// The is active.
        /// </summary>
        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        /// <summary>
        /// The is editable.
        /// </summary>
        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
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

        private readonly Entry _entry;

        /// <summary>
        /// Builds the icon, the entry and the tap handler.
        /// </summary>
        public InputField()
        {
            var icon = new CustomImage { WidthRequest = 24, HeightRequest = 24 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(IconOldColor), source: this));
            _entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand };
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(PlaceholderText), source: this));
            _entry.SetBinding(IsEnabledProperty, new Binding(nameof(IsActive), source: this));
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (!IsEditable || !IsActive)
                {
                    Command?.Execute(CommandParameter);
                }
            };
            GestureRecognizers.Add(tap);
            var highway = new StreetIcon();
            highway.SetBinding(StreetIcon.HighwayNameProperty, new Binding(nameof(HighwayName), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, highway, _entry } };
        }

        /// <summary>
        /// Puts the keyboard focus on the entry.
        /// </summary>
        public void SetFocus()
        {
            _entry.Focus();
        }

        /// <summary>
        /// A read-only field cannot take input; its taps go to <see cref="Command"/>.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsEditableProperty.PropertyName || propertyName == IsActiveProperty.PropertyName)
            {
                _entry.IsReadOnly = !IsEditable;
                _entry.InputTransparent = !IsEditable || !IsActive;
            }
        }
    }
}
