/*
 * Shows one ParkAndDriveModel as a tappable card with its name, direction, distance, an optional
 * road label, three facility icons and one combined screen-reader description. Setting
 * ParkAndDriveInfo raises change notifications, and the overridden OnPropertyChanged reacts to
 * that property's name by refilling every child control in a fixed order, ending with the
 * accessibility text. Changing ShowRoadInfo reruns only the road and accessibility steps. A tap
 * passes the current model to ClickCommand.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Ioc;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParkAndDrivePreview : ContentView
    {
        #region Constants

        private const string DefaultPndIconPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ParkAndDrive.svg";
        /// <summary>
        /// Prefix for the facility icons; the three icon properties append a file name to it.
        /// </summary>
        private const string FacilitiesPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Facilities.";
        private const string MainPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.";

        #endregion Constants

        #region Constructors

        public ParkAndDrivePreview()
        {
            InitializeComponent();
            // Resolved through Prism's static container, so the container must be set up before
            // this view is created; the logger is used only when refreshing the controls fails.
            _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
        }

        #endregion Constructors

        #region Properties
        public ICommand ClickCommand
        {
            get => (ICommand)GetValue(ClickCommandProperty);
            set
            {
                // Skips SetValue and the extra notification when the same command is assigned
                // again.
                if (object.Equals(ClickCommand, value))
                    return;
                SetValue(ClickCommandProperty, value);
                OnPropertyChanged(nameof(ClickCommand));
            }
        }
        public ParkAndDriveModel ParkAndDriveInfo
        {
            get => (ParkAndDriveModel)GetValue(ParkAndDriveInfoProperty);
            set
            {
                if (object.Equals(ParkAndDriveInfo, value))
                    return;
                // Bindings call SetValue directly and skip this CLR setter, so the refresh lives
                // in OnPropertyChanged rather than here.
                SetValue(ParkAndDriveInfoProperty, value);
                OnPropertyChanged(nameof(BusstopAvailableIcon));
                OnPropertyChanged(nameof(InternetterminalAvailableIcon));
                OnPropertyChanged(nameof(WirelessAvailableIcon));
                OnPropertyChanged(nameof(ParkAndDriveInfo));
            }
        }
        public bool ShowRoadInfo
        {
            get => (bool)GetValue(ShowRoadInfoProperty);
            set
            {
                if (ShowRoadInfo == value)
                    return;
                SetValue(ShowRoadInfoProperty, value);
                OnPropertyChanged(nameof(ShowRoadInfo));
            }
        }

        /// <summary>
        /// A true Haltestelle gives FacilitiesPath plus "Autobus_active.svg"; false, null or a
        /// missing model gives the inactive file.
        /// </summary>
        private string BusstopAvailableIcon => FacilitiesPath + (ParkAndDriveInfo?.Haltestelle == true ? "Autobus_active.svg" : "Autobus_inactive.svg");
        private string InternetterminalAvailableIcon => FacilitiesPath + (ParkAndDriveInfo?.Internetterminal == true ? "Internet_active.svg" : "Internet_inactive.svg");
        private string WirelessAvailableIcon => FacilitiesPath + (ParkAndDriveInfo?.Wlan == true ? "Wireless_active.svg" : "Wireless_inactive.svg");

        #endregion Properties

        #region Methods
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Nothing is cleared when the model becomes null, so the controls keep showing the
            // previous model's values.
            if (ParkAndDriveInfoProperty.PropertyName == propertyName && ParkAndDriveInfo != null)
            {
                try
                {
                    _parkAndDriveName.Text = ParkAndDriveInfo.Name;
                    _direction.Text = ParkAndDriveInfo.DirectionText;

                    // Km is rounded to two decimals away from zero, so 12.3456 becomes 12.35 and
                    // is shown as "km 12,35" when the current culture writes a decimal point.
                    var km = Math.Round((double)ParkAndDriveInfo.Km, 2, MidpointRounding.AwayFromZero);
                    _distance.Text = $"km {km}".Replace(".", ",");

                    // SetAccessibilityText has to run last because it reads back the name,
                    // distance, road and direction texts set before it.
                    SetRestStationIcon();
                    SetParkingSpaceInfo();
                    SetFacilitiesIcons();
                    SetRoadInformation();
                    SetAccessibilityText();
                }
                catch (Exception ex)
                {
                    // Only the message and exception are logged; any steps after the failing one
                    // are skipped for this update.
                    _logger.Error(ex.Message, ex);
                }
            }
            else if (ShowRoadInfoProperty.PropertyName == propertyName && ParkAndDriveInfo != null)
            {
                // Name, distance and icons don't depend on ShowRoadInfo, so only the road label
                // and the description that includes it are rebuilt.
                SetRoadInformation();
                SetAccessibilityText();
            }
        }

        private Style GetIconStyle(bool? state)
        {
            // true selects the "CustomImage4" style; false and null both select "CustomImage2_4".
            return (Style)CommonHelper.GetResource(state == true ? "CustomImage4" : "CustomImage2_4");
        }

        private void PreviewRecognizer_Tapped(object sender, EventArgs e)
        {
            // The model is the command parameter; with no command bound the tap does nothing.
            ClickCommand?.Execute(ParkAndDriveInfo);
        }

        /// <summary>
        /// Builds one comma-separated automation name: name, distance, road text only when
        /// ShowRoadInfo is set, the direction label and text, then each facility label followed by
        /// the available or unavailable word, in the order WLAN, bus stop, internet terminal. Every
        /// part, including the last, ends in ", ".
        /// </summary>
        void SetAccessibilityText()
        {
            StringBuilder description = new StringBuilder();

            string available = TranslationHelper.GetResource(TranslationKeys.Available);
            string unavailable = TranslationHelper.GetResource(TranslationKeys.Unavailable);

            description.Append($"{_parkAndDriveName.Text}, ");
            description.Append($"{_distance.Text}, ");
            if (ShowRoadInfo)
                description.Append($"{_road.Text}, ");

            description.Append($"{TranslationHelper.GetResource(TranslationKeys.DirectionOfView)} {_direction.Text}, ");

            description.Append($"{TranslationHelper.GetResource(TranslationKeys.FacilityWifi)}, ");
            description.Append($"{(ParkAndDriveInfo?.Wlan == true ? available : unavailable)}, ");

            description.Append($"{TranslationHelper.GetResource(TranslationKeys.BusStop)}, ");
            description.Append($"{(ParkAndDriveInfo?.Haltestelle == true ? available : unavailable)}, ");

            description.Append($"{TranslationHelper.GetResource(TranslationKeys.FacilityInternet)}, ");
            description.Append($"{(ParkAndDriveInfo?.Internetterminal == true ? available : unavailable)}, ");

            SetValue(AutomationProperties.NameProperty, description.ToString());
            // Help text is emptied so screen readers announce only the name built above.
            SetValue(AutomationProperties.HelpTextProperty, string.Empty);
        }
        private void SetFacilitiesIcons()
        {
            _wirelessIcon.IconSource = WirelessAvailableIcon;
            // Icon file and style come from the same flag, so an active file always pairs with
            // "CustomImage4".
            _wirelessIcon.Style = GetIconStyle(ParkAndDriveInfo?.Wlan);

            _busstopIcon.IconSource = BusstopAvailableIcon;
            _busstopIcon.Style = GetIconStyle(ParkAndDriveInfo?.Haltestelle);

            _internetterminalIcon.IconSource = InternetterminalAvailableIcon;
            _internetterminalIcon.Style = GetIconStyle(ParkAndDriveInfo?.Internetterminal);
        }

        private void SetParkingSpaceInfo()
        {
            // Both parking-space controls are hidden on every refresh and never filled.
            _parkingSpaceAvailableIcon.IsVisible = false;
            _parkingSpacesAvailableLabel.IsVisible = false;
        }
        private void SetRestStationIcon()
        {
            // Every model gets the same default icon whatever its data.
            _parkAndDriveIcon.IconSource = DefaultPndIconPath;
        }

        private void SetRoadInformation()
        {
            _road.IsVisible = ShowRoadInfo;
            // Clearing the text when hidden means a later show sets it again from the model; a
            // missing Road also gives null text.
            _road.Text = ShowRoadInfo ? ParkAndDriveInfo.Road?.RoadShortTxt : null;
        }
        #endregion Methods

        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        private readonly ILoggerProxy _logger;

        #region Bindable properties
        /// <summary>
        /// All three bindable properties default to OneWay, with null or false as their default
        /// values.
        /// </summary>
        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(
                                                    nameof(ClickCommand),
                                                    typeof(ICommand),
                                                    typeof(ParkAndDrivePreview),
                                                    default(ICommand),
                                                    BindingMode.OneWay);
        public static readonly BindableProperty ParkAndDriveInfoProperty = BindableProperty.Create(
                                                    nameof(ParkAndDriveInfo),
                                                    typeof(ParkAndDriveModel),
                                                    typeof(ParkAndDrivePreview), default(ParkAndDriveModel), BindingMode.OneWay);
        public static readonly BindableProperty ShowRoadInfoProperty = BindableProperty.Create(
                                                    nameof(ShowRoadInfo),
                                                    typeof(bool),
                                                    typeof(ParkAndDrivePreview),
                                                    default(bool),
                                                    BindingMode.OneWay);
        #endregion Bindable properties
    }
}
