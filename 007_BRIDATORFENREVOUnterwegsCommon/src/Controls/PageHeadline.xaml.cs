/*
 * A reusable page header view that exposes a style, text colour, text and an optional button view
 * as bindable properties. Each property setter skips unchanged values, stores the new one with
 * SetValue and then raises a property change under its own name. The OnPropertyChanged override
 * matches that name against each property and copies the value into the header label or the grid
 * that the XAML creates. Values set through bindings also arrive in the override.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageHeadline : ContentView
    {
        /// <summary>
        /// Bindable properties are the backing stores for the CLR properties below. Each name comes
        /// from nameof, so it matches the CallerMemberName string that the setters pass on.
        /// </summary>
        public static readonly BindableProperty HeaderStyleProperty =
            BindableProperty.Create(
                nameof(HeaderStyle),
                typeof(Style),
                typeof(PageHeadline),
                default(Style),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HeaderColorProperty =
            BindableProperty.Create(
                nameof(HeaderColor),
                typeof(Color),
                typeof(PageHeadline),
                null,
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HeaderTextProperty =
            BindableProperty.Create(
                nameof(HeaderText),
                typeof(string),
                typeof(PageHeadline),
                default(string),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ButtonContainerProperty =
            BindableProperty.Create(
                nameof(ButtonContainer),
                typeof(View),
                typeof(PageHeadline),
                default(View),
                defaultBindingMode: BindingMode.OneWay);

        public PageHeadline()
        {
            // This creates _header and _grid, which OnPropertyChanged writes to. Property changes
            // therefore depend on this having run first.
            InitializeComponent();
        }

        public Style HeaderStyle
        {
            get => (Style)GetValue(HeaderStyleProperty);
            set
            {
                // Style is compared with Equals, so setting the same instance again changes
                // nothing.
                if (Equals(HeaderStyle, value))
                {
                    return;
                }

                SetValue(HeaderStyleProperty, value);
                OnPropertyChanged();
            }
        }

        public Color HeaderColor
        {
            get => (Color)GetValue(HeaderColorProperty);
            set
            {
                if (HeaderColor == value)
                {
                    return;
                }

                SetValue(HeaderColorProperty, value);
                OnPropertyChanged();
            }
        }

        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set
            {
                // Ordinal comparison means text that differs only in case still counts as a
                // change.
                if (string.Equals(HeaderText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(HeaderTextProperty, value);
                OnPropertyChanged();
            }
        }

        public View ButtonContainer
        {
            get => (View)GetValue(ButtonContainerProperty);
            set
            {
                if (Equals(ButtonContainer, value))
                {
                    return;
                }

                SetValue(ButtonContainerProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Any name that matches none of the four properties only reaches the base handler.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == HeaderStyleProperty.PropertyName)
            {
                _header.Style = HeaderStyle;
            }
            else if (propertyName == HeaderColorProperty.PropertyName)
            {
                _header.TextColor = HeaderColor;
            }
            else if (propertyName == HeaderTextProperty.PropertyName)
            {
                _header.Text = HeaderText;
            }
            else if (propertyName == ButtonContainerProperty.PropertyName)
            {
                // The Contains check stops the same view from being added a second time when its
                // change is reported more than once. A null container adds nothing.
                if (ButtonContainer != null && !_grid.Children.Contains(ButtonContainer))
                {
                    ButtonContainer.HorizontalOptions = Xamarin.Forms.LayoutOptions.End;
                    ButtonContainer.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                    // This puts the view in column 1, row 0. It sits at the right end beside the
                    // header text and is centred vertically.
                    _grid.Children.Add(ButtonContainer, 1, 0);
                }
            }
        }

    }
}
