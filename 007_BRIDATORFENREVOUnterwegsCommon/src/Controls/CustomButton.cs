using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Button with a text and an optional icon. A selectable button toggles
    /// <see cref="IsSelected"/> on each tap; then <see cref="Command"/> runs and
    /// <see cref="Clicked"/> is raised.
    /// </summary>
    public class CustomButton : TextButtonBase
    {
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty IsInAccessibleTreeProperty = BindableProperty.Create(nameof(IsInAccessibleTree), typeof(bool), typeof(CustomButton), true);

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CustomButton), default(bool), BindingMode.TwoWay);

        public static readonly BindableProperty IsSelectableProperty = BindableProperty.Create(nameof(IsSelectable), typeof(bool), typeof(CustomButton));

        public static readonly BindableProperty OldColorProperty = BindableProperty.Create(nameof(OldColor), typeof(string), typeof(CustomButton));

        public static readonly BindableProperty TextLineBreakModeProperty = BindableProperty.Create(nameof(TextLineBreakMode), typeof(LineBreakMode), typeof(CustomButton), LineBreakMode.WordWrap);

        /// <summary>
        /// Raised after each tap.
        /// </summary>
        public event EventHandler Clicked;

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
        /// The text line break mode.
        /// </summary>
        public LineBreakMode TextLineBreakMode
        {
            get => (LineBreakMode)GetValue(TextLineBreakModeProperty);
            set => SetValue(TextLineBreakModeProperty, value);
        }

        /// <summary>
        /// Builds the icon and the label.
        /// </summary>
        public CustomButton()
        {
            var icon = new CustomImage { WidthRequest = 20, HeightRequest = 20 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            icon.SetBinding(CustomImage.OldColorProperty, new Binding(nameof(OldColor), source: this));
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(IconSource), source: this)); // placeholder
            var label = CreateLabel();
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            label.SetBinding(Label.LineBreakModeProperty, new Binding(nameof(TextLineBreakMode), source: this));
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { icon, label } };
        }

        /// <summary>
        /// Toggles <see cref="IsSelected"/> of a selectable button, runs <see cref="Command"/>, then
        /// raises <see cref="Clicked"/>.
        /// </summary>
        protected override void OnTapped()
        {
            if (IsSelectable)
            {
                IsSelected = !IsSelected;
            }

            base.OnTapped();
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
