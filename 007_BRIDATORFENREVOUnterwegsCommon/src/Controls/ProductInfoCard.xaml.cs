/*
 * Code-behind for a tappable card that shows a toll product's title, info text, icon, licence
 * plate and two optional tags for a date period and a status. Each bindable property is pushed
 * into a named child view from the XAML inside the OnPropertyChanged override, not in the CLR
 * setters, so values that arrive through bindings reach the UI too. The date and status tags hide
 * themselves when their text is empty, and a separator between them shows only while both are
 * visible. A tap runs the bound Command with CommandParameter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductInfoCard
    {
        /// <summary>
        /// Every property on this card is created with a null default and a TwoWay default binding
        /// mode, so a binding that gives no mode can write back to its source.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(ICommand),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);

        /// <summary>
        /// Passed unchanged to Command.Execute when the card is tapped.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                nameof(CommandParameter),
                typeof(object),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);

        public static readonly BindableProperty TollProductTitleProperty =
            BindableProperty.Create(
                nameof(TollProductTitle),
                typeof(string),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);
        
        public static readonly BindableProperty TollProductInfoProperty =
            BindableProperty.Create(
                nameof(TollProductInfo),
                typeof(string),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);

        public static readonly BindableProperty TollIconSourceProperty =
            BindableProperty.Create(
                nameof(TollIconSource),
                typeof(string),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);
        
        public static readonly BindableProperty LicensePlateNumberProperty =
            BindableProperty.Create(
                nameof(LicensePlateNumber),
                typeof(string),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);

        public static readonly BindableProperty DatePeriodTextProperty =
            BindableProperty.Create(
                nameof(DatePeriodText),
                typeof(string),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);

        public static readonly BindableProperty StatusTextProperty =
            BindableProperty.Create(
                nameof(StatusText),
                typeof(string),
                typeof(ProductInfoCard), null, BindingMode.TwoWay);
        
        public ProductInfoCard()
        {
            // This must run before any property change is handled, because OnPropertyChanged
            // writes straight into the child views that InitializeComponent creates.
            InitializeComponent();
        }

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set
            {
                // Compares by reference, so a different command instance always triggers an update
                // even if it behaves the same.
                if (Command == value)
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set
            {
                // object.Equals handles null on either side and uses the parameter's own equality,
                // so an equal but distinct value does not trigger an update.
                if (Equals(CommandParameter, value))
                {
                    return;
                }

                SetValue(CommandParameterProperty, value);
                OnPropertyChanged();
            }
        }
        
        public string TollProductTitle
        {
            get => (string) GetValue(TollProductTitleProperty);
            set
            {
                // The comparison is ordinal, so "Toll" and "toll" count as different and the label
                // is updated.
                if (string.Equals(TollProductTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TollProductTitleProperty, value);
                OnPropertyChanged();
            }
        }
        
        public string TollProductInfo
        {
            get => (string) GetValue(TollProductInfoProperty);
            set
            {
                if (string.Equals(TollProductInfo, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TollProductInfoProperty, value);
                OnPropertyChanged();
            }
        }

        public string TollIconSource
        {
            get => (string) GetValue(TollIconSourceProperty);
            set
            {
                if (string.Equals(TollIconSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TollIconSourceProperty, value);
                OnPropertyChanged();
            }
        }
        
        public string LicensePlateNumber
        {
            get => (string) GetValue(LicensePlateNumberProperty);
            set
            {
                if (string.Equals(LicensePlateNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(LicensePlateNumberProperty, value);
                OnPropertyChanged();
            }
        }

        public string DatePeriodText
        {
            get => (string) GetValue(DatePeriodTextProperty);
            set
            {
                if (string.Equals(DatePeriodText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DatePeriodTextProperty, value);
                OnPropertyChanged();
            }
        }
        
        public string StatusText
        {
            get => (string) GetValue(StatusTextProperty);
            set
            {
                if (string.Equals(StatusText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(StatusTextProperty, value);
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Bindings and SetValue both end up here with the property name, so this is the single
        /// place where the card's child views are kept in step with its bindable properties.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Matching on PropertyName ignores every other property, such as those of the base
            // view, after the base call has handled them.
            if(propertyName == TollProductTitleProperty.PropertyName )
            {
                _tollTitleLabel.Text = TollProductTitle;
            }
            else if (propertyName == TollProductInfoProperty.PropertyName)
            {
                _tollInfoLabel.Text = TollProductInfo;
            }
            else if (propertyName == TollIconSourceProperty.PropertyName)
            {
                // The icon view takes the raw string; any conversion to an image happens inside
                // that view.
                _tollIcon.IconSource = TollIconSource;
            }
            else if (propertyName == LicensePlateNumberProperty.PropertyName)
            {
                _licensePlateNumberLabel.Text = LicensePlateNumber;
            }
            else if (propertyName == DatePeriodTextProperty.PropertyName)
            {
                // A multi-line period is flattened for the single-line tag, for example "A" +
                // Environment.NewLine + "B" becomes "A - B", and a null text stays null thanks to
                // the null-conditional call.
                _datePeriodTag.MessageText1 = DatePeriodText?.Replace(Environment.NewLine," - ");
                // The tag is hidden when IsEmptyOrNull reports true, so clearing the text also
                // collapses the tag.
                _datePeriodTag.IsVisible = !DatePeriodText.IsEmptyOrNull();
                // Set after the tag's own visibility so it reads the new value; it is recomputed
                // in both tag branches because either tag can change on bridator own.
                _tagSeparator.IsVisible = _datePeriodTag.IsVisible && _statusTag.IsVisible;
            }
            else if (propertyName == StatusTextProperty.PropertyName)
            {
                _statusTag.MessageText1 = StatusText;
                _statusTag.IsVisible = !StatusText.IsEmptyOrNull();
                // Worked case: with a date set and an empty status, the date tag is visible and
                // the status tag hidden, so the separator is hidden; once both have text it
                // appears.
                _tagSeparator.IsVisible = _datePeriodTag.IsVisible && _statusTag.IsVisible;
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Does nothing when no command is bound, and calls Execute without first asking
            // CanExecute.
            Command?.Execute(CommandParameter);
        }
    }
}
