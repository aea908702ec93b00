using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
    /// <summary>
    /// Edits the time window and the days of one route notification.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteNotificationsDetailsPage : ContentView
    {
        /// <summary>Bindable property of <see cref="CloseCommand"/>.</summary>
        public static readonly BindableProperty CloseCommandProperty = BindableProperty.Create(nameof(CloseCommand), typeof(ICommand), typeof(RouteNotificationsDetailsPage));

        /// <summary>Bindable property of <see cref="NotificationDetails"/>.</summary>
        public static readonly BindableProperty NotificationDetailsProperty = BindableProperty.Create(nameof(NotificationDetails), typeof(RouteNotificationModel), typeof(RouteNotificationsDetailsPage));

        /// <summary>Bindable property of <see cref="SaveCommand"/>.</summary>
        public static readonly BindableProperty SaveCommandProperty = BindableProperty.Create(nameof(SaveCommand), typeof(ICommand), typeof(RouteNotificationsDetailsPage));

        private static readonly RouteDays[] WeekDays = { RouteDays.Monday, RouteDays.Tuesday, RouteDays.Wednesday, RouteDays.Thursday, RouteDays.Friday, RouteDays.Saturday, RouteDays.Sunday };

        private readonly CheckBox[] _dayBoxes;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteNotificationsDetailsPage"/> class.
        /// </summary>
        public RouteNotificationsDetailsPage()
        {
            InitializeComponent();
            _dayBoxes = new[] { _monday, _tuesday, _wednesday, _thursday, _friday, _saturday, _sunday };
        }

        /// <summary>Closes the sheet without saving.</summary>
        public ICommand CloseCommand
        {
            get => (ICommand)GetValue(CloseCommandProperty);
            set => SetValue(CloseCommandProperty, value);
        }

        /// <summary>The notification being edited.</summary>
        public RouteNotificationModel NotificationDetails
        {
            get => (RouteNotificationModel)GetValue(NotificationDetailsProperty);
            set => SetValue(NotificationDetailsProperty, value);
        }

        /// <summary>Saves the notification.</summary>
        public ICommand SaveCommand
        {
            get => (ICommand)GetValue(SaveCommandProperty);
            set => SetValue(SaveCommandProperty, value);
        }

        /// <summary>
        /// Shows the days of a newly set notification.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == NotificationDetailsProperty.PropertyName && NotificationDetails != null && _dayBoxes != null)
            {
                var days = NotificationDetails.Days;
                for (var i = 0; i < WeekDays.Length; i++)
                {
                    _dayBoxes[i].IsChecked = days.HasFlag(WeekDays[i]);
                }
            }
        }

        private void Day_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (NotificationDetails == null || _dayBoxes == null)
            {
                return;
            }

            var day = WeekDays[Array.IndexOf(_dayBoxes, sender)];
            NotificationDetails.Days = e.Value ? NotificationDetails.Days | day : NotificationDetails.Days & ~day;
        }
    }
}
