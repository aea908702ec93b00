/*
 * Wraps a XAML-defined search bar whose frame, label and two icons are restyled from bindable
 * properties, and forwards taps to bound commands. Each property setter skips equal values, stores
 * the value through SetValue and raises a property change whose caller name matches the bindable
 * property's name. The OnPropertyChanged override then copies the new value onto the named XAML
 * elements. Tapping the box runs SearchCommand and tapping the clear icon runs ClearCommand, both
 * without a parameter.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public partial class SearchBox : ContentView
    {
        #region ClearCommand

        /// <summary>
        /// Two-way binding with no default, so a view model can supply the command that the clear
        /// icon's tap handler runs.
        /// </summary>
        public static readonly BindableProperty ClearCommandProperty = BindableProperty.Create(
            nameof(ClearCommand),
            typeof(ICommand),
            typeof(SearchBox),
            null,
            BindingMode.TwoWay);

        public ICommand ClearCommand
        {
            get { return (ICommand)GetValue(ClearCommandProperty); }
            set
            {
                // Returns early when the same command is assigned again, so re-setting an
                // unchanged command raises no notification.
                if (Equals(ClearCommand, value)) return;
                SetValue(ClearCommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region SearchCommand

        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(
            nameof(SearchCommand),
            typeof(ICommand),
            typeof(SearchBox),
            null,
            BindingMode.TwoWay);

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set
            {
                if (Equals(SearchCommand, value)) return;
                SetValue(SearchCommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Color

        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            nameof(Color),
            typeof(Color),
            typeof(SearchBox),
            null,
            BindingMode.TwoWay);

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set
            {
                // Color is a struct, so == compares its component values; an equal color is
                // neither stored nor announced.
                if (Color == value) return;
                SetValue(ColorProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region TextColor

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor),
            typeof(Color),
            typeof(SearchBox),
            null,
            BindingMode.TwoWay);

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set
            {
                if (TextColor == value) return;
                SetValue(TextColorProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Text

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: nameof(Text),
            returnType: typeof(string),
            declaringType: typeof(SearchBox),
            null,
            BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // Ordinal string comparison, in which null and an empty string count as different
                // values.
                if (string.Equals(Text, value)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        public SearchBox()
        {
            // Builds _frame, _label and both icons from the XAML; OnPropertyChanged dereferences
            // them, so this must run before any property changes.
            InitializeComponent();
        }

        /// <summary>
        /// Matches on the property name, so updates reach the XAML elements whether they come
        /// through the property setters via CallerMemberName or from bindings that call SetValue
        /// directly. For example, setting TextColor arrives here as "TextColor" and recolors the
        /// label and both icons.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The base call keeps raising PropertyChanged for bindings and other observers.
            base.OnPropertyChanged(propertyName);

            if (propertyName == ColorProperty.PropertyName)
            {
                _frame.BackgroundColor = Color;
            }

            if (propertyName == TextColorProperty.PropertyName)
            {
                _label.TextColor = TextColor;
                _searchIcon.NewColor = TextColor;
                _clearIcon.NewColor = TextColor;
            }

            if (propertyName == TextProperty.PropertyName)
            {
                _label.Text = Text;
            }

        }

        void SearchBoxTapped(object sender, System.EventArgs e)
        {
            // With no bound command the tap does nothing; null is passed as the command parameter.
            SearchCommand?.Execute(null);
        }

        void ClearIconTapped(object sender, System.EventArgs e)
        {
            ClearCommand?.Execute(null);
        }
    }
}
