using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Input field with an icon. When not editable or not active, a tap runs <see cref="Command"/> instead of
    /// opening the keyboard.
    /// </summary>
    public class InputField : TappableIconView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputField), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderTextProperty = BindableProperty.Create(nameof(PlaceholderText), typeof(string), typeof(InputField));

        public static readonly BindableProperty HighwayNameProperty = BindableProperty.Create(nameof(HighwayName), typeof(string), typeof(InputField));

        public static readonly BindableProperty IconOldColorProperty = BindableProperty.Create(nameof(IconOldColor), typeof(string), typeof(InputField));

        public static readonly BindableProperty IsActiveProperty = BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(InputField), true);

        public static readonly BindableProperty IsEditableProperty = BindableProperty.Create(nameof(IsEditable), typeof(bool), typeof(InputField), true);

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

        private readonly Entry _entry;

        /// <summary>
        /// Builds the icon and the entry.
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
        /// Runs <see cref="Command"/> only when the field is not editable or not active.
        /// </summary>
        protected override void OnTapped()
        {
            if (!IsEditable || !IsActive)
            {
                base.OnTapped();
            }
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
