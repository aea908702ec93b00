/*
 * Builds a tappable route card whose bindable properties drive named child views. When data is
 * reachable, a traffic box with data is shown; otherwise a box without data and an error label are
 * shown. Each CLR setter skips equal values, stores the value with SetValue and raises a change
 * notification. The OnPropertyChanged override maps the changed property name to an update of a
 * child view, so the children follow both direct sets and bindings. A tap runs OpenDetailsCommand
 * with its parameter through a SingleExecutionGuard.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationBox : ContentView
    {
        /// <summary>
        /// Created in the constructor and used only by the tap handler, which passes OpenDetails to
        /// it instead of calling it directly.
        /// </summary>
        readonly SingleExecutionGuard _singleExecutionGuard;

        /// <summary>
        /// Each property is registered under nameof of its CLR wrapper. The setters'
        /// CallerMemberName therefore matches PropertyName, and the override can compare the two
        /// strings. All properties default to TwoWay binding, so a binding without an explicit mode
        /// writes changes back to its source.
        /// </summary>
        public static readonly BindableProperty ArrivalTitleProperty = BindableProperty.Create(nameof(ArrivalTitle), typeof(string), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DelayIconProperty = BindableProperty.Create(nameof(DelayIcon), typeof(string), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DelayMessageProperty = BindableProperty.Create(nameof(DelayMessage), typeof(string), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DestinationFromProperty = BindableProperty.Create(nameof(DestinationFrom), typeof(DestinationModel), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DestinationToProperty = BindableProperty.Create(nameof(DestinationTo), typeof(DestinationModel), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty HasNotificationsProperty = BindableProperty.Create(nameof(HasNotifications), typeof(bool), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// The only property with an explicit default. Starting at true means the constructor's
        /// InitStatus call shows the data view and hides the error view. Other properties start at
        /// null, false or 0.
        /// </summary>
        public static readonly BindableProperty IsDataReachableProperty = BindableProperty.Create(nameof(IsDataReachable), typeof(bool), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay, defaultValue: true);
        public static readonly BindableProperty IsDelayedProperty = BindableProperty.Create(nameof(IsDelayed), typeof(bool), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty MinutesProperty = BindableProperty.Create(nameof(Minutes), typeof(int), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty OpenDetailsCommandParameterProperty = BindableProperty.Create(nameof(OpenDetailsCommandParameter), typeof(object), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty OpenDetailsCommandProperty = BindableProperty.Create(nameof(OpenDetailsCommand), typeof(ICommand), typeof(RouteInformationBox), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// InitializeComponent must run first because InitStatus touches
        /// TrafficInformationBoxWithData, TrafficInformationBoxWithOutData and ErrorLabel. These
        /// are the named elements it creates.
        /// </summary>
        public RouteInformationBox()
        {
            InitializeComponent();
            InitStatus();
            _singleExecutionGuard = new SingleExecutionGuard();
        }

        public string ArrivalTitle
        {
            get => (string)GetValue(ArrivalTitleProperty);
            set
            {
                // Ordinal comparison makes a repeated set a no-op, with no SetValue and no child
                // update. For example, setting "Arrival" while it already holds "Arrival" returns
                // here.
                if (string.Equals(ArrivalTitle, value, StringComparison.Ordinal))
                    return;
                SetValue(ArrivalTitleProperty, value);
                OnPropertyChanged();
            }
        }

        public string DelayIcon
        {
            get => (string)GetValue(DelayIconProperty);
            set
            {
                if (string.Equals(DelayIcon, value, StringComparison.Ordinal))
                    return;
                SetValue(DelayIconProperty, value);
                OnPropertyChanged();
            }
        }

        public string DelayMessage
        {
            get => (string)GetValue(DelayMessageProperty);
            set
            {
                if (string.Equals(DelayMessage, value, StringComparison.Ordinal))
                    return;
                SetValue(DelayMessageProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationFrom
        {
            get => (DestinationModel)GetValue(DestinationFromProperty);
            set
            {
                // The static object.Equals handles null on either side and otherwise defers to the
                // type's own Equals.
                if (Equals(DestinationFrom, value))
                    return;
                SetValue(DestinationFromProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel DestinationTo
        {
            get => (DestinationModel)GetValue(DestinationToProperty);
            set
            {
                if (Equals(DestinationTo, value))
                    return;
                SetValue(DestinationToProperty, value);
                OnPropertyChanged();
            }
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set
            {
                if (string.Equals(ErrorText, value, StringComparison.Ordinal))
                    return;
                SetValue(ErrorTextProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasNotifications
        {
            get => (bool)GetValue(HasNotificationsProperty);
            set
            {
                if (HasNotifications == value)
                    return;
                SetValue(HasNotificationsProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDataReachable
        {
            get => (bool)GetValue(IsDataReachableProperty);
            set
            {
                if (IsDataReachable == value)
                    return;
                SetValue(IsDataReachableProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDelayed
        {
            get => (bool)GetValue(IsDelayedProperty);
            set
            {
                if (IsDelayed == value)
                    return;
                SetValue(IsDelayedProperty, value);
                OnPropertyChanged();
            }
        }

        public int Minutes
        {
            get => (int)GetValue(MinutesProperty);
            set
            {
                if (Minutes == value)
                    return;
                SetValue(MinutesProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand OpenDetailsCommand
        {
            get => (ICommand)GetValue(OpenDetailsCommandProperty);
            set
            {
                if (Equals(OpenDetailsCommand, value))
                    return;
                SetValue(OpenDetailsCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object OpenDetailsCommandParameter
        {
            // No cast is needed because the property is registered as object.
            get => GetValue(OpenDetailsCommandParameterProperty);
            set
            {
                if (Equals(OpenDetailsCommandParameter, value))
                    return;
                SetValue(OpenDetailsCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs for every property change, including values that arrive through bindings via
        /// SetValue, which bypass the CLR setters. DestinationFrom, DestinationTo,
        /// HasNotifications, Minutes and the command properties fall through every branch with no
        /// extra work here.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsDataReachableProperty.PropertyName)
            {
                InitStatus();
            }
            else if (propertyName == DelayIconProperty.PropertyName)
            {
                // Forwarded unconditionally, unlike the delay message, which waits for IsDelayed.
                TrafficInformationBoxWithData.DelayIcon = DelayIcon;
            }
            else if (propertyName == IsDelayedProperty.PropertyName
                    || propertyName == DelayMessageProperty.PropertyName)
            {
                // Either property can change first, so both re-run InitDelay. The message is
                // forwarded once both IsDelayed is true and DelayMessage is set, whatever their
                // order.
                InitDelay();
            }
            else if (propertyName == ArrivalTitleProperty.PropertyName)
            {
                TrafficInformationBoxWithData.DrivingInformationTitle = ArrivalTitle;
            }
            else if (propertyName == ErrorTextProperty.PropertyName)
            {
                ErrorLabel.Text = ErrorText;
            }
        }

        void InitDelay()
        {
            // When IsDelayed is false nothing is written, so the child keeps whatever delay
            // message it last received.
            if (!IsDelayed)
                return;
            TrafficInformationBoxWithData.DelayMessage = DelayMessage;
        }

        void InitStatus()
        {
            // The two boxes are always set to opposite visibility, so exactly one of them is
            // shown.
            if (IsDataReachable)
            {
                TrafficInformationBoxWithData.IsVisible = true;
                TrafficInformationBoxWithOutData.IsVisible = false;
            }
            else
            {
                TrafficInformationBoxWithData.IsVisible = false;
                TrafficInformationBoxWithOutData.IsVisible = true;
                // ErrorText is read when the card switches to the warning view and whenever it changes.
                ErrorLabel.Text = ErrorText;
            }
        }

        void OpenDetails()
        {
            try
            {
                // A null command makes this a no-op. Any exception thrown by the command is caught
                // below and does not leave the tap handler.
                OpenDetailsCommand?.Execute(OpenDetailsCommandParameter);
            }
            catch
            {
                //do nothing
            }
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Whether OpenDetails actually runs on a given tap is decided by the guard's
            // RunAction.
            _singleExecutionGuard.RunAction(OpenDetails);
        }
    }
}
