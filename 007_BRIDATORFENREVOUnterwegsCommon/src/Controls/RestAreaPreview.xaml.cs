/*
 * Renders one rest area's ParkingInfoModel into the named child views of its XAML layout:
 * distance, name, direction, type icon, facility icons and styles, truck parking icon, road text
 * and an accessibility sentence. All of this is driven from the OnPropertyChanged override. When
 * ParkingInfo changes to a non-null value, IsLocked is computed first and then the Set* helpers
 * run in a fixed order, because icon choice and the "more facilities" flag depend on IsLocked, and
 * the accessibility sentence reads labels and visibilities the earlier helpers have just set.
 * Changing ShowRoadInfo alone only refreshes the road text and the accessibility text. A tap
 * forwards the current ParkingInfo to RestAreaCommand.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Text;
using System.Windows.Input;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Class for the gui representation of rest areas in the nearby rest areas and download screen.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestAreaPreview : ContentView
    {
        #region Properties
        /// <summary>
        /// Defines Parking Info property.
        /// </summary>
        public static readonly BindableProperty ParkingInfoProperty = BindableProperty.Create(
            nameof(ParkingInfo), typeof(ParkingInfoModel), typeof(RestAreaPreview));

        /// <summary>
        /// Defines Rest Area Command property.
        /// </summary>
        public static readonly BindableProperty RestAreaCommandProperty = BindableProperty.Create(
            nameof(RestAreaCommand), typeof(ICommand), typeof(RestAreaPreview));

        /// <summary>
        /// Defines Road Info Property property.
        /// </summary>
        public static readonly BindableProperty ShowRoadInfoProperty = BindableProperty.Create(
            nameof(ShowRoadInfo), typeof(bool), typeof(RestAreaPreview), false);

        /// <summary>
        /// Backing field for the <see cref="IsLocked"/> property.
        /// </summary>
        private bool isLocked;
        
        /// <summary>
        /// Indicates if rest area is currently locked.
        /// </summary>
        public bool IsLocked
        {
            set
            {
                // The equality guard means assigning the same value raises no notification.
                if (isLocked == value)
                {
                    return;
                }

                isLocked = value;
                // CallerMemberName passes "IsLocked", which matches neither branch of the
                // override, so this only notifies listeners and triggers no refresh.
                OnPropertyChanged();
            }
            get => isLocked;
        }

        /// <summary>
        /// Parking infos of the rest area.
        /// </summary>
        public ParkingInfoModel ParkingInfo
        {
            get => (ParkingInfoModel)GetValue(ParkingInfoProperty);

            set
            {
                // Equals(object, object) returns true for the same instance, so reassigning the
                // current model returns here without refreshing the view.
                if (Equals(ParkingInfo, value))
                {
                    return;
                }
                
                // Xamarin.Forms' SetValue itself raises a change for ParkingInfo when the stored
                // value differs, so the refresh in the override runs here as well as on the final
                // notification below.
                SetValue(ParkingInfoProperty, value);
                // The five icon names are derived from ParkingInfo, so they are announced as
                // changed too; a binding that calls SetValue directly skips this setter and these
                // extra notifications.
                OnPropertyChanged(nameof(ElectricAvailableIcon));
                OnPropertyChanged(nameof(FastFoodAvailabilityIcon));
                OnPropertyChanged(nameof(PetrolAvailableIcon));
                OnPropertyChanged(nameof(RestaurantAvailabilityIcon));
                OnPropertyChanged(nameof(ToiletAvailabilityIcon));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Command to execute when rest area gets clicked.
        /// </summary>
        public ICommand RestAreaCommand
        {
            get => (ICommand)GetValue(RestAreaCommandProperty);

            set
            {
                if (Equals(RestAreaCommand, value))
                {
                    return;
                }

                SetValue(RestAreaCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flag for displaying road information.
        /// </summary>
        public bool ShowRoadInfo
        {
            get => (bool)GetValue(ShowRoadInfoProperty);

            set
            {
                if (ShowRoadInfo == value)
                {
                    return;
                }

                SetValue(ShowRoadInfoProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ElectricAvailableIcon of the Resources
        /// </summary>
        private string ElectricAvailableIcon =>
            $"{FacilitiesPath}{(ParkingInfo?.Electric == true ? "E-TankenActive.svg" : "E-TankenInactive.svg")}";

        /// <summary>
        /// FastFoodAvailabilityIcon of the Resources
        /// </summary>
        private string FastFoodAvailabilityIcon =>
            $"{FacilitiesPath}{(ParkingInfo?.FastfoodStatus == true ? "FastfoodActive.svg" : "FastfoodInactive.svg")}";

        /// <summary>
        /// PetrolAvailableIcon of the Resources
        /// </summary>
        private string PetrolAvailableIcon =>
            $"{FacilitiesPath}{(ParkingInfo?.GasolineStatus == true ? "TankenActive.svg" : "TankenInactive.svg")}";

        /// <summary>
        /// RestaurantAvailabilityIcon of the Resources
        /// </summary>
        private string RestaurantAvailabilityIcon =>
            $"{FacilitiesPath}{(ParkingInfo?.FoodStatus == true ? "RestaurantActive.svg" : "RestaurantInactive.svg")}";

        /// <summary>
        /// ToiletAvailabilityIcon of the Resources
        /// </summary>
        private string ToiletAvailabilityIcon =>
            $"{FacilitiesPath}{(ParkingInfo?.Toilet == true ? "ToiletteActive.svg" : "ToiletteInactive.svg")}";
        #endregion

        #region Variables
        /// <summary>
        /// FacilitiesPath can use MainPath even though MainPath is declared after it, because C#
        /// resolves constants regardless of declaration order.
        /// </summary>
        private const string FacilitiesPath = MainPath + "Facilities.";
        private const string MainPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.";
        /// <summary>
        /// GeneralStatus is compared to this after removing spaces and lowercasing, so
        /// "Provisorische Sperre" becomes "provisorischesperre" and marks the rest area as locked.
        /// </summary>
        private const string RestStationCurrentlyLockedText = "provisorischesperre";
        private const string RestStationPpClosedIcon = MainPath + "RestAreaPpClosed.svg";
        private const string RestStationPpIcon = MainPath + "RestAreaPp.svg";
        private const string RestStationRpClosedIcon = MainPath + "RestAreaRpClosed.svg";
        private const string RestStationRpIcon = MainPath + "RestAreaRp.svg";
        private const string RestStationRsClosedIcon = MainPath + "RestAreaRsClosed.svg";
        private const string RestStationRsIcon = MainPath + "RestAreaRs.svg";
        private const string TruckAvailableClosedIcon = MainPath + "CheckFullDisabled.svg";
        private const string TruckAvailableIcon = MainPath + "CheckFull.svg";
        private const string TruckUnavailableClosedIcon = MainPath + "MinusFullDisabled.svg";
        private const string TruckUnavailableIcon = MainPath + "MinusFull.svg";

        /// <summary>
        /// Logger instance
        /// </summary>
        private readonly ILoggerProxy _logger;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public RestAreaPreview()
        {
            InitializeComponent();

            // Resolved from Prism's static container, so the container must be built before any
            // XAML page that creates this control is loaded.
            _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
        }
        
        /// <summary>
        /// Property change actions.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The full refresh needs a model; setting ParkingInfo to null only raises the base
            // notification and leaves the previous content on screen.
            if (ParkingInfoProperty.PropertyName == propertyName && ParkingInfo != null)
            {
                try
                {
                    // ToLower uses the current culture. A null GeneralStatus becomes empty and
                    // yields not locked. This must come before the icon helpers, which pick closed
                    // variants from IsLocked.
                    IsLocked = (ParkingInfo.GeneralStatus?.Replace(" ", "").ToLower() ?? string.Empty) == RestStationCurrentlyLockedText;

                    // Rounds to two decimals with midpoint away from zero, so a Km of 3.125
                    // becomes 3.13.
                    var distance = Math.Round(ParkingInfo.Km, 2, MidpointRounding.AwayFromZero);

                    // The point-to-comma replacement gives "km 3,13" even when the current culture
                    // formats with a point. Under a comma culture nothing changes.
                    Distance.Text = string.Format("km {0}", distance).Replace(".", ",");
                    RestStationName.Text = ParkingInfo.Name;
                    Direction.Text = ParkingInfo.DirectionTxt;

                    // The order matters: the truck and more-facilities helpers set the
                    // visibilities that SetAccessibilityText reads last.
                    SetRestStationIcon();
                    SetFacilitiesIcons();
                    SetTruckAvailabilityIcon();
                    SetMoreFacilitiesTextFlag();
                    SetRoadInformation();
                    SetAccessibilityText();
                }
                catch (Exception ex)
                {
                    // Only the exception is logged. Any steps before the failing one stay applied,
                    // so the view can be left partly updated.
                    _logger.Error(ex.Message, ex);
                }
            }
            else if (ShowRoadInfoProperty.PropertyName == propertyName && ParkingInfo != null)
            {
                // While ParkingInfo is still null this branch is skipped. The road line is then
                // set later by the full refresh, which reads the current ShowRoadInfo.
                SetRoadInformation();
                SetAccessibilityText();
            }
        }

        /// <summary>
        /// Get the style for the icon.
        /// </summary>
        /// <param name="state">True: available.</param>
        /// <returns>Gets the designated style for the icon.</returns>
        private Style GetIconStyle(bool? state)
        {
            // Only a true state gets "CustomImage4". False and null both get "CustomImage2_4", so
            // unknown availability is styled like unavailable.
            return (Style)CommonHelper.GetResource(state == true ? "CustomImage4" : "CustomImage2_4");
        }

        /// <summary>
        /// Rest Area Clicked Action.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Empty Arguments.</param>
        private void ResAreaPreviewRecognizer_Tapped(object sender, EventArgs e)
        {
            // The model is passed as the command parameter. If no command is bound, the tap does
            // nothing.
            this.RestAreaCommand?.Execute(this.ParkingInfo);
        }

        /// <summary>
        /// Set accessibility text, aggregate information into a sentence.
        /// </summary>
        private void SetAccessibilityText()
        {
            // Builds one screen-reader sentence from comma-separated segments taken from the label
            // texts and visibilities set earlier in the refresh, so it must run after those
            // helpers.
            var accessibilityText = new StringBuilder();

            var appearActiveText = TranslationHelper.GetResource(TranslationKeys.Available);
            var appearInactiveText = TranslationHelper.GetResource(TranslationKeys.Unavailable);

            accessibilityText.Append(RestStationName.Text + ", ");
            accessibilityText.Append(Distance.Text + ", ");

            // The road segment is included only when the road line is shown, matching what
            // SetRoadInformation made visible.
            if (ShowRoadInfo)
            {
                accessibilityText.Append(Road.Text + ", ");
            }

            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.DirectionOfView) + " " + Direction.Text + ", ");
            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.FacilityRestroom) + ", ");
            // Each facility is announced as a name followed by the translated available or
            // unavailable text, using the same true-only rule as the icons.
            accessibilityText.Append((ParkingInfo?.Toilet == true ? appearActiveText : appearInactiveText) + ", ");
            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.FacilityRestaurant) + ", ");
            accessibilityText.Append((ParkingInfo?.FoodStatus == true ? appearActiveText : appearInactiveText) + ", ");
            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.FacilityFastfood) + ", ");
            accessibilityText.Append((ParkingInfo?.FastfoodStatus == true ? appearActiveText : appearInactiveText) + ", ");
            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.FacilityGasstation) + ", ");
            accessibilityText.Append((ParkingInfo?.GasolineStatus == true ? appearActiveText : appearInactiveText) + ", ");
            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.ChargingStation) + ", ");
            accessibilityText.Append((ParkingInfo?.Electric == true ? appearActiveText : appearInactiveText) + ", ");
            
            // This reflects SetMoreFacilitiesTextFlag, which hides the text for locked rest areas,
            // so locked areas never announce more facilities.
            if (MoreFacilitiesText.IsVisible)
            {
                accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.MoreFacilities) + ", ");
            }

            if (IsLocked)
            {
                accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.CurrentLocked) + ", ");
            }

            accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.TruckParking) + ", ");
            // TrackLabel is visible only when the truck status parsed, so a missing status is read
            // out as unavailable.
            accessibilityText.Append((TrackLabel.IsVisible ? appearActiveText : appearInactiveText) + ", ");

            // The inner statement is the body of this unbraced if. A parsed status other than Free
            // or Occupied appends the free-spaces heading with no value after it.
            if (TrackLabel.IsVisible)
                if (Enum.TryParse(ParkingInfo.TruckParkingInfo?.Status, true, out TruckParkingStatus truckParkingType))
                {
                    accessibilityText.Append(TranslationHelper.GetResource(TranslationKeys.FreeTruckParkingSpaces) + ", ");

                    switch (truckParkingType)
                    {
                        case TruckParkingStatus.Free:
                            accessibilityText.Append(appearActiveText);
                            break;
                        case TruckParkingStatus.Occupied:
                            accessibilityText.Append(appearInactiveText);
                            break;
                    }
                }

            // The sentence becomes the automation name of the whole control, so it is read as one
            // element.
            AutomationProperties.SetName(this, accessibilityText.ToString());
            // The help text is cleared so only the name is announced.
            AutomationProperties.SetHelpText(this, string.Empty);
        }

        /// <summary>
        /// Set given facility icons.
        /// </summary>
        private void SetFacilitiesIcons()
        {
            // ParkingInfo is dereferenced directly here, which relies on the override only calling
            // this when the model is non-null.
            ToiletIcon.IconSource = ToiletAvailabilityIcon;
            ToiletIcon.Style = GetIconStyle(ParkingInfo.Toilet);

            RestaurantIcon.IconSource = RestaurantAvailabilityIcon;
            RestaurantIcon.Style = GetIconStyle(ParkingInfo.FoodStatus);

            FastFoodIcon.IconSource = FastFoodAvailabilityIcon;
            FastFoodIcon.Style = GetIconStyle(ParkingInfo.FastfoodStatus);

            PetrolIcon.IconSource = PetrolAvailableIcon;
            PetrolIcon.Style = GetIconStyle(ParkingInfo.GasolineStatus);

            ElectricIcon.IconSource = ElectricAvailableIcon;
            ElectricIcon.Style = GetIconStyle(ParkingInfo.Electric);
        }

        /// <summary>
        /// Set the more facility text with or with out content depening on whether special facility is availlable.
        /// </summary>
        private void SetMoreFacilitiesTextFlag()
        {
            // A locked rest area hides the extra-facilities hint even when some extra facility is
            // present.
            if (ParkingInfo == null || IsLocked)
            {
                MoreFacilitiesText.IsVisible = false;
                return;
            }

            // Each nullable flag counts only when it is true. If every flag is null or false, the
            // hint is hidden.
            MoreFacilitiesText.IsVisible = ParkingInfo.Atm == true
                                          || ParkingInfo.Defibrillator == true
                                          || ParkingInfo.Internetterminal == true
                                          || ParkingInfo.Playground == true
                                          || ParkingInfo.Shower == true
                                          || ParkingInfo.Wifi == true
                                          || ParkingInfo.HandicapAccessible == true
                                          || ParkingInfo.HotelStatus == true
                                          || ParkingInfo.ShopStatus == true;
        }

        /// <summary>
        /// Set the icon according to whether the rest area is a RS, RP or PP.
        /// </summary>
        private void SetRestStationIcon()
        {
            // Type is parsed case-insensitively, so "rs" maps to Rs. A missing or unparseable type
            // returns without touching the icon, leaving whatever it showed before.
            if (ParkingInfo == null || !Enum.TryParse(ParkingInfo.Type, true, out RestStationType restStationType))
            {
                return;
            }

            // A parsed value that is none of the three cases below leaves this null, which clears
            // the icon source.
            string iconPath = null;

            switch (restStationType)
            {
                case RestStationType.Rs:
                    iconPath = IsLocked
                               ? RestStationRsClosedIcon
                               : RestStationRsIcon;
                    break;

                case RestStationType.Rp:
                    iconPath = IsLocked
                               ? RestStationRpClosedIcon
                               : RestStationRpIcon;
                    break;

                case RestStationType.Pp:
                    iconPath = IsLocked
                               ? RestStationPpClosedIcon
                               : RestStationPpIcon;
                    break;
            }

            RestStationIcon.IconSource = iconPath;
        }

        /// <summary>
        /// Sets the road information.
        /// </summary>
        private void SetRoadInformation()
        {
            // Requires a non-null ParkingInfo. Both callers check this before calling.
            Road.IsVisible = ShowRoadInfo;
            // A null Road or null short text leaves a visible but empty road label when
            // ShowRoadInfo is on.
            Road.Text = ShowRoadInfo
                        ? ParkingInfo.Road?.RoadShortTxt
                        : null;
        }

        /// <summary>
        /// Set the truck parking availability icon according to the truck parking information.
        /// </summary>
        private void SetTruckAvailabilityIcon()
        {
            // Enum.TryParse returns false for a null or unknown status, so a missing truck record
            // hides both the label and the icon instead of showing a stale state.
            if (ParkingInfo == null || !Enum.TryParse(ParkingInfo.TruckParkingInfo?.Status, true, out TruckParkingStatus status))
            {
                TrackLabel.IsVisible = false;
                TruckAvailabilityIcon.IsVisible = false;
                return;
            }

            string iconPath = null;

            // Each known status has an open and a locked variant. For example, Occupied on a
            // locked area picks "MinusFullDisabled.svg".
            switch (status)
            {
                case TruckParkingStatus.Free:
                    iconPath = IsLocked
                               ? TruckAvailableClosedIcon
                               : TruckAvailableIcon;
                    break;

                case TruckParkingStatus.Occupied:
                    iconPath = IsLocked
                               ? TruckUnavailableClosedIcon
                               : TruckUnavailableIcon;
                    break;
            }

            // Both views are shown for any parsed status. A status outside Free and Occupied keeps
            // iconPath null, giving a visible label with an empty icon.
            TrackLabel.IsVisible = true;
            TruckAvailabilityIcon.IsVisible = true;

            TruckAvailabilityIcon.IconSource = iconPath;
        }
    }
}
