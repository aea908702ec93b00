/*
 * A Xamarin.Forms view that shows one charging connector as a power figure in kW, a connector-type
 * icon and label, and a price link that can be hidden. Each property setter returns early on an
 * equal value, stores the new value and raises a change notification. The overridden
 * OnPropertyChanged then matches the property name and writes the value into the child controls
 * declared in the XAML.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Helper;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChargerDetailItem : ContentView
    {
        #region BindableProperties

        public static readonly BindableProperty ChargerTypeProperty =
            BindableProperty.Create(nameof(ChargerType), typeof(string), typeof(ChargerDetailItem));

        public static readonly BindableProperty CurrentPowerProperty =
        BindableProperty.Create(nameof(CurrentPower), typeof(int), typeof(ChargerDetailItem));

        public static readonly BindableProperty PaymentMethodsProperty =
        BindableProperty.Create(nameof(PaymentMethods), typeof(IEnumerable<string>), typeof(ChargerDetailItem));

        public static readonly BindableProperty PriceLinkProperty =
            BindableProperty.Create(nameof(PriceLink), typeof(string), typeof(ChargerDetailItem));

        public static readonly BindableProperty PriceLinkCommandProperty =
            BindableProperty.Create(nameof(PriceLinkCommand), typeof(ICommand), typeof(ChargerDetailItem));

        #endregion BindableProperties

        public ChargerDetailItem()
        {
            InitializeComponent();
        }

        public string ChargerType
        {
            get => (string)GetValue(ChargerTypeProperty);
            set
            {
                // Ordinal comparison returns early when the text is unchanged, so the icon and
                // label are not rebuilt.
                if (string.Equals(ChargerType, value, StringComparison.Ordinal))
                    return;

                SetValue(ChargerTypeProperty, value);

                OnPropertyChanged();
            }
        }

        public int CurrentPower
        {
            get => (int)GetValue(CurrentPowerProperty);
            set
            {
                if (CurrentPower == value)
                    return;

                SetValue(CurrentPowerProperty, value);

                OnPropertyChanged();
            }
        }

        public IEnumerable<string> PaymentMethods
        {
            get => (IEnumerable<string>)GetValue(PaymentMethodsProperty);
            set
            {
                // object.Equals also treats two nulls as equal, so setting null twice does not
                // raise a notification.
                if (object.Equals(PaymentMethods, value))
                    return;

                SetValue(PaymentMethodsProperty, value);

                OnPropertyChanged();
            }
        }

        public string PriceLink
        {
            get => (string)GetValue(PriceLinkProperty);
            set
            {
                if (string.Equals(PriceLink, value, StringComparison.Ordinal))
                    return;

                SetValue(PriceLinkProperty, value);

                OnPropertyChanged();
            }
        }

        public ICommand PriceLinkCommand
        {
            get => (ICommand)GetValue(PriceLinkCommandProperty);
            set
            {
                if (object.Equals(PriceLinkCommand, value))
                    return;

                SetValue(PriceLinkCommandProperty, value);

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs for every property change, including inherited ones. The base call comes first so
        /// normal notifications still fire. The switch acts only on the names listed and ignores
        /// all others.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(CurrentPower):
                    // For example, 22 is shown as "22 kW", and an unset value is shown as "0 kW".
                    _currentPower.Text = CurrentPower.ToString() + " kW";
                    break;

                case nameof(ChargerType):
                    // A null type becomes an empty string for the icon lookup and an empty label.
                    // FormatChargerTypeString calls Contains on its input, so it must not receive
                    // null.
                    _chargerTypeIcon.IconSource =
                    ChargerIconHelper.GetCorrespondingIcon(ChargerType ?? string.Empty);
                    _chargerTypeLabel.Text = ChargerType == null
                        ? string.Empty
                        : FormatChargerTypeString(ChargerType);
                    break;

                case nameof(PriceLink):
                    // The link is hidden when it is null, empty or whitespace. The raw string
                    // becomes the command parameter, so the bound command receives the link
                    // itself.
                    _priceLink.IsVisible = !string.IsNullOrWhiteSpace(PriceLink);
                    _priceLink.CommandParameter = PriceLink;
                    break;

                case nameof(PriceLinkCommand):
                    // The command is assigned separately from its parameter, so the two properties
                    // can be set in either order.
                    _priceLink.Command = PriceLinkCommand;
                    break;
            }
        }

        /// <summary>
        /// Checks the known codes in order, so the first match wins. For example, "CCCS2|CTYPE2"
        /// becomes the translated Type2 name followed by " (CCCS2 CTYPE2)".
        /// </summary>
        private string FormatChargerTypeString(string input)
        {
            string output = string.Empty;

            if (input.Contains("CTYPE2") || input.Contains("STYPE2"))
            {
                output = TranslationHelper.GetResource(TranslationKeys.Type2);
            }
            else if (input.Contains("CCCS2"))
            {
                output = TranslationHelper.GetResource(TranslationKeys.CCS_Type2);
            }
            else if (input.Contains("CG105"))
            {
                output = TranslationHelper.GetResource(TranslationKeys.CHAdeMO);
            }
            else if (input.Contains("SCEE-7-8"))
            {
                output = TranslationHelper.GetResource(TranslationKeys.Schuko);
            }

            // Pipes become spaces in the raw code. An unmatched input such as "XYZ" leaves output
            // empty and yields " (XYZ)" with a leading space.
            output += " (" + input.Replace("|", " ") + ")";

            return output;
        }
    }
}
