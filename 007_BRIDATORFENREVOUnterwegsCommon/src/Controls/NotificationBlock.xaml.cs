using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationBlock : ContentView
    {
        public NotificationBlock()
        {
            InitializeComponent();

            // The card is made visible as soon as it is created.
            IsVisible = true;
        }

        public ICommand LeftCommand
        {
            get { return (ICommand)GetValue(LeftCommandProperty); }
            set
            {
                // Equal values return early so no redundant change notification triggers another
                // rebuild. The same guard is used by each setter below.
                if (object.Equals(LeftCommand, value))
                    return;

                SetValue(LeftCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string LeftText
        {
            get { return (string)GetValue(LeftTextProperty); }
            set
            {
                // Ordinal comparison: any difference in case or characters counts as a change and
                // updates the label.
                if (string.Equals(LeftText, value, StringComparison.Ordinal))
                    return;

                SetValue(LeftTextProperty, value);
                OnPropertyChanged();
            }
        }

        public RouteNotificationModel NotificationDetails
        {
            get { return (RouteNotificationModel)GetValue(NotificationDetailsProperty); }
            set
            {
                if (object.Equals(NotificationDetails, value))
                    return;

                SetValue(NotificationDetailsProperty, value);
                OnPropertyChanged();
            }
        }

        public object NotificationDetailsCommandParameter
        {
            get { return GetValue(NotificationDetailsCommandParameterProperty); }
            set
            {
                if (object.Equals(NotificationDetailsCommandParameter, value))
                    return;

                SetValue(NotificationDetailsCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand RightCommand
        {
            get { return (ICommand)GetValue(RightCommandProperty); }
            set
            {
                if (object.Equals(RightCommand, value))
                    return;

                SetValue(RightCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string RightText
        {
            get { return (string)GetValue(RightTextProperty); }
            set
            {
                if (string.Equals(RightText, value, StringComparison.Ordinal))
                    return;

                SetValue(RightTextProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Rebuilds the card from NotificationDetails whenever a bound property changes, including
        /// changes raised by the setters' own OnPropertyChanged calls. A null NotificationDetails
        /// leaves the previous days, time and accessible name on screen.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == LeftTextProperty.PropertyName)
                _deleteLabel.Text = LeftText;
            else if (propertyName == RightTextProperty.PropertyName)
                _editLabel.Text = RightText;
            else if (propertyName == NotificationDetailsProperty.PropertyName && NotificationDetails != null)
            {
                // The escaped colon is needed because TimeSpan custom formats treat ':' as a
                // special character. The hour is not zero-padded, so 7:05 shows as "7:05", not
                // "07:05".
                var timeStart = NotificationDetails.TimeFrom.ToString("h\\:mm");
                var timeEnd = NotificationDetails.TimeTo.ToString("h\\:mm");
                var aaDays = string.Empty;
                TimeText.Text = NotificationDetails.TimeFullDay ? TranslationHelper.GetResource(TranslationKeys.RouteFullTime) : $"{timeStart} - {timeEnd}";
                // Every day button is hidden first, so each case only has to show bridator own; without
                // this, buttons from an earlier value would stay visible when the card is reused.
                UnselectAllButtons();

                var to = TranslationHelper.GetResource(TranslationKeys.RouteTo);

                // Named ranges are matched by exact value before the default case. A value equal
                // to a range gets one combined button, not one button per day.
                switch (NotificationDetails.Days)
                {
                    case RouteDays.FullWeek:
                        BtnMonToSun.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                        break;

                    case RouteDays.Weekdays:
                        BtnMonToFri.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteFriday")}";
                        break;

                    case RouteDays.MondayToThursday:
                        BtnMonToThu.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteMonday")} {to} {TranslationHelper.GetResource("RouteThursday")}";
                        break;

                    case RouteDays.FridayToSunday:
                        BtnFriToSun.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteFriday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                        break;

                    case RouteDays.Weekend:
                        BtnSatToSun.IsVisible = true;
                        aaDays = $"{TranslationHelper.GetResource("RouteSaturday")} {to} {TranslationHelper.GetResource("RouteSunday")}";
                        break;

                    // Any other combination shows one button per set flag. For Monday | Wednesday,
                    // only BtnMon and BtnWed show, and the spoken days are the two translated
                    // names joined with ", ".
                    default:
                        BtnMon.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Monday);
                        BtnTue.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Tuesday);
                        BtnWed.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Wednesday);
                        BtnThu.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Thursday);
                        BtnFri.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Friday);
                        BtnSat.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Saturday);
                        BtnSun.IsVisible = NotificationDetails.Days.HasFlag(RouteDays.Sunday);
                        // Flags with no description are dropped before translation, and the Trim
                        // removes leftover spaces and commas from the ends of the joined text.
                        aaDays = string.Join(", ",
                            EnumFlagsHelper.GetAssignedFlags(NotificationDetails.Days).Select(x => CommonHelper.GetDescription(x)).Where(x => x != null).Select(x => TranslationHelper.GetResource(x))).Trim(new[] { ' ', ',' });
                        break;
                }

                // The spoken time uses translated "from", "to" and clock words instead of the
                // visual "h:mm - h:mm" text, so a screen reader reads it as a phrase.
                var timeSpan = NotificationDetails.TimeFullDay ? TranslationHelper.GetResource(TranslationKeys.RouteFullTime) : $"{TranslationHelper.GetResource(TranslationKeys.RouteFrom)} {timeStart} {TranslationHelper.GetResource(TranslationKeys.RouteTo)} {timeEnd} {TranslationHelper.GetResource(TranslationKeys.RouteClock)}";
                // The name is set on Main, so screen readers announce the whole card as one
                // element reading days, then time.
                Main.SetValue(AutomationProperties.NameProperty, $"{aaDays}, {timeSpan}");
            }
        }

        private void Delete_Tapped(object sender, EventArgs e)
        {
            // The tapped card sends bridator own command parameter to the delete command. Nothing
            // happens if no command is bound.
            LeftCommand?.Execute(NotificationDetailsCommandParameter);
        }

        private void Edit_Tapped(object sender, EventArgs e)
        {
            RightCommand?.Execute(NotificationDetailsCommandParameter);
        }

        private void UnselectAllButtons()
        {
            BtnFriToSun.IsVisible = false;
            BtnMonToFri.IsVisible = false;
            BtnMonToSun.IsVisible = false;
            BtnMonToThu.IsVisible = false;
            BtnSatToSun.IsVisible = false;
            BtnSun.IsVisible = false;
            BtnMon.IsVisible = false;
            BtnTue.IsVisible = false;
            BtnWed.IsVisible = false;
            BtnThu.IsVisible = false;
            BtnFri.IsVisible = false;
            BtnSat.IsVisible = false;
        }
    }
}
