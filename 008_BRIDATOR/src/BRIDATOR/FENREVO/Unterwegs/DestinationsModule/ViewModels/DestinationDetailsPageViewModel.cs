/*
 * Backs a page for adding or editing one destination. OnNavigatedTo either loads a passed
 * DestinationModel or creates a new one with a fresh GUID, and the OnPropertyChanged override
 * mirrors the bound properties (name, icon, color, selected location) into that model. Icon
 * changes go through a bottom sheet: ChangeIcon seeds IconInformation, the gallery and camera
 * commands replace it after permission checks, and Save writes it back to the model. SaveAndClose
 * and DeleteCommand hand the model to the caller's RegionCallback, navigate back, and then publish
 * a snackbar event. A delete snackbar can carry an undo action that sends the model back through
 * the same callback.
 */
using FFImageLoading.Forms;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Helper;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using RESX = BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.ViewModels
{
    [Description("Destination details page")]
    public class DestinationDetailsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Embedded SVG resource that is rendered to a 100 by 100 image for the single map pin
        /// built when a location is selected.
        /// </summary>
        private const string PinIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.PinOrange.svg";
        private readonly IDeviceInfo _deviceInfo;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly IMapDrawingService _mapDrawingService;
        private readonly IPerformanceManager _performanceManager;
        private readonly IPermissions _permissions;
        private readonly IDeviceSettingsManager _settingsManager;
        private readonly IMediaManager _mediaManager;
        /// <summary>
        /// Permission source for gallery access on Android major version 13 and above; older
        /// Android versions use the storage read permission instead.
        /// </summary>
        private ICustomImagePermission _androidImagePermission;
        #region Attributes


        /// <summary>
        /// The destination being edited or created. The property mirroring, the commands and the
        /// undo action all read and write this one instance, and it is what the callback receives.
        /// </summary>
        private DestinationModel _destinationModel;
        /// <summary>
        /// Set only when OnNavigatedTo creates a new model; SaveAndClose uses it to choose between
        /// the added and the edited snackbar text.
        /// </summary>
        private bool _isNewDestination;
        /// <summary>
        /// Handler from the RegionCallback navigation parameter. It is invoked with the current
        /// model on save, delete and undo, and skipped when absent.
        /// </summary>
        private Action<DestinationModel> _regionCallback;
        private Color _color;
        private DelegateCommand _changeIcon;
        private DelegateCommand _closeIconSelection;
        private string _entryDescription;
        private DelegateCommand _getPictureFromGallery;
        /// <summary>
        /// Icon choice pending in the bottom sheet. It reaches the model only when SaveIcon runs,
        /// so closing the sheet discards it.
        /// </summary>
        private IIconInformation _iconinformation;
        private string _icon;
        private bool _isSaveButtonVisible;
        private string _name;
        private ObservableCollection<CustomPin> _pins;
        private DelegateCommand _save;
        private DelegateCommand _saveAndClose;
        private LocationModel _selectedSuggestion;
        private bool _showMap;
        private DelegateCommand _takePicture;
        #endregion Attributes


        /// <summary>
        /// Stores the services and sets the initial page state for editing; OnNavigatedTo later
        /// switches the title and flags when it creates a new destination.
        /// </summary>
        public DestinationDetailsPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IThemeService themeService, IEventAggregator eventAggregator, IPermissions permissions, IAccessibilityService accessibilityService, LocalizationResourceManager localizationResourceManager, IDeviceSettingsManager settingsManager, IPerformanceManager performanceManager, ICustomImagePermission androidImagePermission, IDeviceInfo deviceInfo, IMediaManager mediaManager, IMapDrawingService mapDrawingService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService)
        {
            _permissions = permissions;
            _localizationResourceManager = localizationResourceManager;
            _settingsManager = settingsManager;
            _performanceManager = performanceManager;
            _androidImagePermission = androidImagePermission;
            _deviceInfo = deviceInfo;
            _mapDrawingService = mapDrawingService;
            _mediaManager = mediaManager;
            Title = TranslationHelper.GetResource(RESX.TranslationKeys.EditDestination);
            ShowMap = false;
            IsDeleteButtonVisible = false;
            IsSaveButtonVisible = true;
            IsTabBarMenuVisible = false;
            EntryDescription = _localizationResourceManager.GetValue(RESX.TranslationKeys.Address);
            // Seeds the bottom sheet from the model through CopyObject, so the sheet starts from
            // the saved image and color.
            ChangeIcon = new DelegateCommand(() =>
            {
                IconInformation = CommonHelper.CopyObject(_destinationModel);
                IsBottomSheetVisible = true;
            });
            SaveAndClose = new DelegateCommand(async () =>
            {
                // Saving requires both a non-blank name and a chosen location; otherwise a message
                // is shown and nothing is saved and no navigation happens.
                if (string.IsNullOrWhiteSpace(Name) || SelectedSuggestion == null)
                {
                    this.HandleSnackBarMessage(TranslationHelper.GetResource(RESX.TranslationKeys.MissingInputMessage));
                    return;
                }

                if (SelectedSuggestion != null && _destinationModel != null)
                {
                    // Location id and coordinates are copied from the suggestion only here; the
                    // address itself was already mirrored into the model when SelectedSuggestion
                    // changed.
                    _destinationModel.LocationId = SelectedSuggestion.LocationId;
                    _destinationModel.LocationCoordinates = new LocationCoordinates
                    {
                        Latitude = SelectedSuggestion.Latitude,
                        Longitude = SelectedSuggestion.Longitude,
                    };
                }

                // The caller gets the model before the page closes, so bridator list is updated even if
                // navigation fails.
                _regionCallback?.Invoke(_destinationModel);
                if (string.IsNullOrEmpty(_destinationModel?.Name))
                {
                    _log.Warn("New destination has an empty or undefined name");
                }

                // The snackbar text is built before navigating away, using the added or edited
                // template with the model's name as the format argument.
                var parameters = new SnackBarMessageEventParams(string.Format(TranslationHelper.GetResource(_isNewDestination
                    ? RESX.TranslationKeys.DestinationAddedInformation
                    : RESX.TranslationKeys.DestinationEditedInformation), _destinationModel?.Name));
                await NavigationService.GoBackAsync();
                // The event is published only after GoBackAsync has returned and a further 500 ms
                // pause has passed.
                await Task.Delay(500);
                _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(parameters);
            });
            DeleteCommand = new DelegateCommand(async () =>
            {
                // Deleting is only possible for a destination passed in by the caller, because
                // only that path sets IsDeleteButtonVisible; for a new destination this returns
                // immediately.
                if (!IsDeleteButtonVisible || _destinationModel == null)
                {
                    return;
                }

                // The model is marked removed and handed to the callback before the snackbar is
                // prepared, so PrepareNavigationParametersAsync decides only the message and
                // whether it offers undo.
                _destinationModel.IsRemoved = true;
                _regionCallback?.Invoke(_destinationModel);
                await NavigationService.GoBackAsync();
                await Task.Delay(500);
                _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(await PrepareNavigationParametersAsync());
            });
            Save = new DelegateCommand(SaveIcon);
            GetPictureFromGallery = new DelegateCommand(async () => await GetPictureAsync());
            Close = new DelegateCommand(CloseIconSelection);
            TakePicture = new DelegateCommand(async () => await TakePictureAsync());
        }

        #region Properties
        /// <summary>
        /// Changing it also stores the hex string and the Color itself on the model through the
        /// OnPropertyChanged override.
        /// </summary>
        public Color ButtonColor
        {
            get => _color;
            set
            {
                if (Equals(_color, value))
                {
                    return;
                }

                _color = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand ChangeIcon
        {
            get => _changeIcon;
            set
            {
                if (Equals(_changeIcon, value))
                {
                    return;
                }

                _changeIcon = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand Close
        {
            get => _closeIconSelection;
            set
            {
                if (Equals(_closeIconSelection, value))
                {
                    return;
                }

                _closeIconSelection = value;
                OnPropertyChanged();
            }
        }
        public string EntryDescription
        {
            get => _entryDescription;
            set
            {
                if (string.Equals(_entryDescription, value, StringComparison.Ordinal))
                {
                    return;
                }

                _entryDescription = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand GetPictureFromGallery
        {
            get => _getPictureFromGallery;
            set
            {
                if (Equals(_getPictureFromGallery, value))
                {
                    return;
                }

                _getPictureFromGallery = value;
                OnPropertyChanged();
            }
        }

        public IIconInformation IconInformation
        {
            get => _iconinformation;
            set
            {
                if (Equals(_iconinformation, value))
                {
                    return;
                }

                _iconinformation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Mirrored into the model's ImageSource by the OnPropertyChanged override.
        /// </summary>
        public string Iconsource
        {
            get => _icon;
            set
            {
                if (string.Equals(_icon, value, StringComparison.Ordinal))
                {
                    return;
                }

                _icon = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Controlled by the SaveButtonAvailable navigation parameter in OnNavigatedTo.
        /// </summary>
        public bool IsSaveButtonVisible
        {
            get => _isSaveButtonVisible;
            set
            {
                if (_isSaveButtonVisible == value)
                {
                    return;
                }

                _isSaveButtonVisible = value;
                OnPropertyChanged();
            }
        }
        public string Name
        {
            get => _name;
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                // RoundedButtonText depends on Name, so its change is raised first; the Name
                // notification then also writes the model's name through the override.
                OnPropertyChanged(nameof(RoundedButtonText));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null when no usable address is selected; otherwise it holds one pin for the selected
        /// location.
        /// </summary>
        public ObservableCollection<CustomPin> Pins
        {
            get => _pins;
            set
            {
                if (Equals(Pins, value))
                {
                    return;
                }

                _pins = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// For example, Name "Home" gives "Home", while a null or empty Name gives the translated
        /// NameWord resource; a name of only spaces is returned as it is.
        /// </summary>
        public string RoundedButtonText
        {
            get
            {
                if (!string.IsNullOrEmpty(Name))
                {
                    return Name;
                }

                return TranslationHelper.GetResource(RESX.TranslationKeys.NameWord);
            }
        }

        public DelegateCommand Save
        {
            get => _save;
            set
            {
                if (Equals(_save, value))
                {
                    return;
                }

                _save = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand SaveAndClose
        {
            get => _saveAndClose;
            set
            {
                if (Equals(_saveAndClose, value))
                {
                    return;
                }

                _saveAndClose = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Setting it updates the model address, ShowMap and Pins through the OnPropertyChanged
        /// override.
        /// </summary>
        public LocationModel SelectedSuggestion
        {
            get => _selectedSuggestion;
            set
            {
                if (Equals(_selectedSuggestion, value))
                {
                    return;
                }

                _selectedSuggestion = value;
                OnPropertyChanged();
            }
        }

        public bool ShowMap
        {
            get => _showMap;
            set
            {
                if (_showMap == value)
                {
                    return;
                }

                _showMap = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand TakePicture
        {
            get => _takePicture;
            set
            {
                if (Equals(_takePicture, value))
                {
                    return;
                }

                _takePicture = value;
                OnPropertyChanged();
            }
        }
        #endregion Properties


        #region Overrides
        public override void OnAppearing()
        {
            base.OnAppearing();
            // Ends the DestinationPageLoading_FX performance measurement once the page has
            // appeared.
            _performanceManager.Stop(PerformanceMetric.DestinationPageLoading_FX);
        }

        /// <summary>
        /// Because this method is async void, errors cannot reach the caller. Any exception is
        /// logged, and the finally block stops the loading indicator in every case.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                await StartLoadingActivityIndicator();
                base.OnNavigatedTo(parameters);

                // A non-null DestinationModel parameter means edit mode. _destinationModel is
                // assigned first because each property set below goes through the override, which
                // writes into it.
                if (parameters.TryGetValue<DestinationModel>(nameof(DestinationModel), out var destinationModel) && destinationModel != null)
                {
                    _destinationModel = destinationModel;
                    IsDeleteButtonVisible = true;
                    Name = destinationModel.Name;
                    // The location is rebuilt as a LocationModel so that SelectedSuggestion drives
                    // the map pin and the address just as a fresh selection would;
                    // LocationCoordinates is read without a null check.
                    SelectedSuggestion = new LocationModel
                    {
                        Address = destinationModel.Address,
                        LocationId = destinationModel.LocationId,
                        Latitude = destinationModel.LocationCoordinates.Latitude,
                        Longitude = destinationModel.LocationCoordinates.Longitude,
                    };
                    Iconsource = destinationModel.ImageSource;
                    // Without a stored color, ButtonColor keeps its current value.
                    if (destinationModel.IconColor != null)
                    {
                        ButtonColor = Color.FromHex(destinationModel.IconColor);
                    }
                }
                else if (_destinationModel == null)
                {
                    // Reached only when no model was passed and none exists yet, so returning to
                    // the page without a parameter keeps the current model and edits.
                    _destinationModel = new DestinationModel
                    {
                        Id = Guid.NewGuid().ToString(),
                    };
                    // Setting the default bubble color also writes its hex form into the new
                    // model's IconColor.
                    ButtonColor = (Color)CommonHelper.GetResource("BubbleBGInitial");
                    Iconsource = _destinationModel.ImageSource;
                    Title = TranslationHelper.GetResource(RESX.TranslationKeys.AddDestination);
                    _isNewDestination = true;
                }

                // If the parameter is missing, any earlier callback stays in place.
                if (parameters.TryGetValue<Action<DestinationModel>>("RegionCallback", out var callback))
                {
                    _regionCallback = callback;
                }

                // If the SaveButtonAvailable parameter is missing, the button stays visible; when
                // it is present its value decides, so false hides the button.
                IsSaveButtonVisible = !parameters.TryGetValue<bool>("SaveButtonAvailable", out var isSaveButtonVisible) || isSaveButtonVisible;
            }
            catch (Exception exception)
            {
                _log.Error(exception.Message, exception);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Mirrors page properties into _destinationModel after the base notification. Since it
        /// dereferences the model, only properties other than these four may change before a model
        /// exists, as in the constructor.
        /// </summary>
        public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Name))
            {
                _destinationModel.Name = Name;
            }

            if (propertyName == nameof(Iconsource))
            {
                _destinationModel.ImageSource = Iconsource;
            }

            if (propertyName == nameof(ButtonColor))
            {
                _destinationModel.IconColor = ButtonColor.ToHex();
                _destinationModel.Color = ButtonColor;
            }

            if (propertyName == nameof(SelectedSuggestion))
            {
                var address = SelectedSuggestion?.Address;
                _destinationModel.Address = address;
                ShowMap = !string.IsNullOrEmpty(address);
                // Pins is cleared for a blank or missing address; otherwise a new one-pin
                // collection is assigned. For example, an address of only spaces sets ShowMap to
                // true but leaves Pins null.
                Pins = string.IsNullOrWhiteSpace(address) || SelectedSuggestion == null
                    ? null
                    : new ObservableCollection<CustomPin>
                    {
                        new CustomPin
                        {
                            Type = PinType.Place,
                            Label = SelectedSuggestion.Address,
                            Position = new Position(SelectedSuggestion.Latitude, SelectedSuggestion.Longitude),
                            Icon = _mapDrawingService.SvgToPngToByteArray(PinIcon, 100, 100),
                        },
                    };
            }
        }
        #endregion

        #region privateMethods

        /// <summary>
        /// Hides the bottom sheet without applying IconInformation to the model.
        /// </summary>
        private void CloseIconSelection()
        {
            IsBottomSheetVisible = false;
        }

        /// <summary>
        /// Checks without prompting the permission that fits the platform: the custom image
        /// permission on Android 13 and above, storage read on older Android, and photos on iOS.
        /// Other platforms and exceptions yield Unknown.
        /// </summary>
        private async Task<PermissionStatus> GetGalleryPermissionStatusAsync()
        {
            try
            {
                if (_deviceInfo.Platform == DevicePlatform.Android)
                {
                    if (DeviceInfo.Version.Major >= 13)
                    {
                        return await _androidImagePermission.CheckStatusAsync();
                    }

                    return await _permissions.CheckStatusAsync<Permissions.StorageRead>();
                }

                if (_deviceInfo.Platform == DevicePlatform.iOS)
                {
                    return await _permissions.CheckStatusAsync<Permissions.Photos>();
                }
            }
            catch (Exception exception)
            {
                _log.Error("Check permissions for gallery failed.", exception);
            }

            return PermissionStatus.Unknown;
        }

        /// <summary>
        /// If access is already granted, the stored name of the picked image becomes the pending
        /// icon. Otherwise permission is requested once and, if granted, the method calls itself to
        /// check again and pick. A refusal ends it, apart from the denied snackbar.
        /// </summary>
        private async Task GetPictureAsync()
        {
            try
            {
                if (await GetGalleryPermissionStatusAsync() == PermissionStatus.Granted)
                {
                    var name = await _mediaManager.PickPhotoAndSaveToStorageAsync();
                    // A null IconColor makes SaveIcon leave ButtonColor unchanged.
                    IconInformation = new DestinationModel { ImageSource = name, IconColor = null };
                    return;
                }

                if (await RequestGalleryPermissionAsync() == PermissionStatus.Granted)
                {
                    await GetPictureAsync();
                }
            }
            catch (Exception e)
            {
                _log.Error("Error when trying to get picture from gallery.", e);
            }
        }

        /// <summary>
        /// A destination used in routes gets the not-allowed message with no action; otherwise the
        /// deleted message carries the name and an undo action bound to UndoDelete.
        /// </summary>
        private async Task<SnackBarMessageEventParams> PrepareNavigationParametersAsync()
        {
            return await DestinationHelper.IsDestinationUsedInRoutes(_destinationModel)
                    ? new SnackBarMessageEventParams(TranslationHelper.GetResource(RESX.TranslationKeys.DeleteDestinationNotAllowed))
                    : new SnackBarMessageEventParams(string.Format(TranslationHelper.GetResource(RESX.TranslationKeys.DeleteDestination), _destinationModel.Name), TranslationHelper.GetResource(RESX.TranslationKeys.UndoSnackBarMessage), UndoDelete);
        }

        /// <summary>
        /// Prompts for camera access; on Denied it shows a snackbar whose Allow action opens the
        /// app settings. The status is returned either way, and Unknown on an exception.
        /// </summary>
        private async Task<PermissionStatus> RequestCameraPermissionAsync()
        {
            try
            {
                var request = await _permissions.RequestAsync<Permissions.Camera>();
                if (request == PermissionStatus.Denied)
                {
                    this.HandleSnackBarMessage(TranslationHelper.GetResource(RESX.TranslationKeys.CameraPermission), TranslationHelper.GetResource(RESX.TranslationKeys.Allow), _settingsManager.OpenApplicationSettings);
                }

                return request;
            }
            catch (Exception e)
            {
                _log.Error("Request permissions for camera failed.", e);
            }

            return PermissionStatus.Unknown;
        }

        /// <summary>
        /// Follows the same pattern as the camera request but picks the permission by platform;
        /// Android versions above 12 use the custom image permission. On other platforms nothing is
        /// requested and Unknown is returned.
        /// </summary>
        private async Task<PermissionStatus> RequestGalleryPermissionAsync()
        {
            try
            {
                var request = PermissionStatus.Unknown;
                if (_deviceInfo.Platform == DevicePlatform.Android)
                {
                    if (_deviceInfo.Version.Major > 12)
                    {
                        request = await _androidImagePermission.RequestAsync();
                    }
                    else
                    {
                        request = await _permissions.RequestAsync<Permissions.StorageRead>();
                    }
                }
                else if (_deviceInfo.Platform == DevicePlatform.iOS)
                {
                    request = await _permissions.RequestAsync<Permissions.Photos>();
                }

                if (request == PermissionStatus.Denied)
                {
                    this.HandleSnackBarMessage(TranslationHelper.GetResource(RESX.TranslationKeys.GalleryPermission), TranslationHelper.GetResource(RESX.TranslationKeys.Allow), _settingsManager.OpenApplicationSettings);
                }

                return request;
            }
            catch (Exception e)
            {
                _log.Error("Request permissions to take picture failed.", e);
            }

            return PermissionStatus.Unknown;
        }

        /// <summary>
        /// Applies the pending icon to the model and closes the sheet; when no icon is pending, the
        /// sheet just closes.
        /// </summary>
        private void SaveIcon()
        {
            if (IconInformation != null)
            {
                _destinationModel.ImageSource = IconInformation.ImageSource;
                _destinationModel.IconColor = IconInformation.IconColor;

                // Setting Iconsource writes the same ImageSource back into the model through the
                // override.
                Iconsource = _destinationModel.ImageSource;
                // An empty color, as from a gallery or camera picture, keeps the previous button
                // color; otherwise ButtonColor is set, and the override writes ButtonColor.ToHex()
                // back to IconColor.
                if (!string.IsNullOrEmpty(_destinationModel.IconColor))
                {
                    ButtonColor = Color.FromHex(_destinationModel.IconColor);
                }
            }

            IsBottomSheetVisible = false;
        }

        /// <summary>
        /// Capturing needs both camera and gallery permission. Only the missing ones are requested,
        /// and if both end up granted the method calls itself to check again and capture.
        /// </summary>
        private async Task TakePictureAsync()
        {
            try
            {
                var camPermission = await _permissions.CheckStatusAsync<Permissions.Camera>();
                var galleryPermission = await GetGalleryPermissionStatusAsync();
                if (camPermission == PermissionStatus.Granted && galleryPermission == PermissionStatus.Granted)
                {
                    var name = await _mediaManager.TakePhotoAndSaveToStorageAsync();
                    IconInformation = new DestinationModel { ImageSource = name, IconColor = null };
                }
                else
                {
                    if (camPermission != PermissionStatus.Granted)
                    {
                        camPermission = await RequestCameraPermissionAsync();
                    }

                    if (galleryPermission != PermissionStatus.Granted)
                    {
                        galleryPermission = await RequestGalleryPermissionAsync();
                    }

                    if (camPermission == PermissionStatus.Granted && galleryPermission == PermissionStatus.Granted)
                    {
                        await TakePictureAsync();
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error("Error when trying to take a picture.", e);
            }
        }

        /// <summary>
        /// Reverses the delete by clearing IsRemoved and setting DatabaseId to 0, then passes the
        /// same model to the callback again.
        /// </summary>
        private void UndoDelete()
        {
            _destinationModel.IsRemoved = false;
            _destinationModel.DatabaseId = 0;
            _regionCallback?.Invoke(_destinationModel);
        }

        #endregion
    }
}
