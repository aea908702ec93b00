/*
 * Backs a details page for one webcam, shown within a group of related cameras.
 * UpdatePageContentAsync loads a WebCamModel into WebcamModel and derives from it the direction
 * tabs, star icon, road and kilometre texts, country image and the direction navigator. The
 * commands built in the constructor all read WebcamModel at run time, so they act on whichever
 * camera was loaded last. The next and previous commands wrap around the group and hand the chosen
 * camera to the inherited NavigatorSelectObjectCommand. The favorite command toggles the flag
 * locally before calling the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
    public class WebcamDetailsPageViewModel : BaseDetailsPageViewModel<WebCamModel>
    {
        /// <summary>
        /// Supplies the translated "direction of view" label and the star's accessibility text.
        /// </summary>
        private readonly LocalizationResourceManager _localizationResourceManager;

        private ICommand _directionNextCommand;

        private string _directionOfView;

        private ICommand _directionPreviousCommand;

        /// <summary>
        /// One entry per camera in the current group, and entries matching the loaded camera are
        /// marked selected.
        /// </summary>
        private List<WebCamDirectionModel> _directions;

        private ICommand _favoriteCommand;

        private bool _isDirectionNavigatorVisible;

        /// <summary>
        /// Set once at construction from the login state and not refreshed afterwards, so a later
        /// login or logout does not change it while this view model lives.
        /// </summary>
        private bool _isFavoriteEnabled;

        private string _roadDescription;

        private string _starIconSource;

        private string _starIconHelpText;

        /// <summary>
        /// The camera currently shown, and the shared state read by every command and by
        /// UpdateStarIconSource.
        /// </summary>
        private WebCamModel _webCamModel;

        public WebcamDetailsPageViewModel(ILoggerProxy log,
           INavigationServiceProxy navigationService,
           IMatomoAnalyticsDecorator matomoAnalytics,
           IEventAggregator eventAggregator,
           IThemeService themeService,
           IRegionManager regionManager,
           IBootstrapper bootstrapper,
           IAccessibilityService accessibilityService,
           ISettings settings,
           IBrowserProxy browserProxy,
           IPageDialogService pageDialogService,
           IWebCamManager webCamManager,
           IUserInfoService userInfoService,
           LocalizationResourceManager localizationResourceManager)
           : base(log,
                 navigationService,
                 matomoAnalytics,
                 eventAggregator,
                 themeService,
                 regionManager,
                 bootstrapper,
                 accessibilityService,
                 settings,
                 browserProxy,
                 pageDialogService)
        {
            _localizationResourceManager = localizationResourceManager;

            IsFavoriteEnabled = userInfoService.IsLoggedToCivi;

            FavoriteCommand = new DelegateCommand(async () =>
            {
              try
              {
                  if (WebcamModel == null)
                  {
                      return;
                  }

                  // The flag is flipped and the star redrawn before the server call, so the icon
                  // responds at once. If the call throws, the flag and star are set back and the
                  // exception is logged.
                  WebCamModel webcam = WebcamModel;
                  webcam.IsFavorite = !webcam.IsFavorite;

                  UpdateStarIconSource();

                  try
                  {
                      await webCamManager.UpdateFavoriteWebCamAsync(webcam);
                  }
                  catch
                  {
                      webcam.IsFavorite = !webcam.IsFavorite;
                      UpdateStarIconSource();
                      // Rethrowing skips the analytics call and the snack bar below, and the outer
                      // catch logs the failure, so the user sees only the star revert.
                      throw;
                  }

                  // The helper gets the new favorite state and returns the snack bar text, so
                  // adding and removing yield different messages.
                  string message = MatomoTrackingHelper.TrackFavoriteWebcam(_matomoAnalytics, WebcamModel.IsFavorite);

                  _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(message));
              }
              catch (Exception ex)
              {
                  _log.Error(ex.Message, ex);
              }
            });

            // Opens the map page with the current camera under the "PointOfInterest" key. The cast
            // needs the injected proxy to also implement INavigationService.
            NavigateToMapCommand = new DelegateCommand(async () =>
            {
                var navParams = new NavigationParameters
            {
                { "PointOfInterest", WebcamModel }
            };

                await ((INavigationService)navigationService).NavigateAsync("Map", navParams);
            });


            // With three cameras and the current one at index 2, Count 3 is not greater than 3, so
            // nextIndex wraps to 0. At index 0 it moves to 1.
            DirectionNextCommand = new DelegateCommand(() =>
            {
                // IndexOf yields -1 when the model is not in bridator own group. A null model or null
                // group also falls back to -1 through the null chain. In every such case the
                // command does nothing.
                int currentIndex = WebcamModel?.WebCamGroup?.IndexOf(WebcamModel) ?? -1;
                if (currentIndex == -1)
                {
                    return;
                }

                int nextIndex = -1;

                if (WebcamModel.WebCamGroup.Count > currentIndex + 1)
                {
                    nextIndex = currentIndex + 1;
                }
                else
                {
                    nextIndex = 0;
                }

                // Nothing happens if the base class has not set a navigator select command.
                NavigatorSelectObjectCommand?.Execute(WebcamModel.WebCamGroup[nextIndex]);
            });

            // Mirror of the next command. With three cameras at index 0, index -1 fails the check
            // and previousIndex becomes Count - 1 = 2. The same -1 guard covers a missing model or
            // group.
            DirectionPreviousCommand = new DelegateCommand(() =>
            {
                int currentIndex = WebcamModel?.WebCamGroup?.IndexOf(WebcamModel) ?? -1;
                if (currentIndex == -1)
                {
                    return;
                }

                int previousIndex = -1;

                if ((currentIndex - 1) >= 0)
                {
                    previousIndex = currentIndex - 1;
                }
                else
                {
                    previousIndex = WebcamModel.WebCamGroup.Count - 1;
                }

                NavigatorSelectObjectCommand?.Execute(WebcamModel.WebCamGroup[previousIndex]);
            });
        }

        /// <summary>
        /// Tracking action identifier this page exposes for analytics.
        /// </summary>
        public override MatomoAction MatomoTrackingAction => MatomoAction.WebcamDetailsOpened;

        /// <summary>
        /// Each setter returns early on an equal value, so PropertyChanged fires only on a real
        /// change. For the list and model properties this is Equals, and a List compares by
        /// reference, so any newly built list always raises the event.
        /// </summary>
        public ICommand DirectionNextCommand
        {
            get => _directionNextCommand;
            set
            {
                if (Equals(_directionNextCommand, value))
                {
                    return;
                }

                _directionNextCommand = value;
                OnPropertyChanged();
            }
        }
        public string DirectionOfView
        {
            get => _directionOfView;
            set
            {
                if (string.Equals(_directionOfView, value))
                {
                    return;
                }

                _directionOfView = value;
                OnPropertyChanged();
            }
        }
        public ICommand DirectionPreviousCommand
        {
            get => _directionPreviousCommand;
            set
            {
                if (Equals(_directionPreviousCommand, value))
                {
                    return;
                }

                _directionPreviousCommand = value;
                OnPropertyChanged();
            }
        }
        public List<WebCamDirectionModel> Directions
        {
            get => _directions;
            set
            {
                if (Equals(_directions, value))
                {
                    return;
                }

                _directions = value;
                OnPropertyChanged();
            }
        }

        public ICommand FavoriteCommand
        {
            get => _favoriteCommand;
            set
            {
                if (Equals(_favoriteCommand, value))
                {
                    return;
                }
                _favoriteCommand = value;
                OnPropertyChanged();
            }
        }

        public bool IsDirectionNavigatorVisible
        {
            get => _isDirectionNavigatorVisible;
            set
            {
                if (_isDirectionNavigatorVisible == value)
                {
                    return;
                }

                _isDirectionNavigatorVisible = value;
                OnPropertyChanged();
            }
        }
        public bool IsFavoriteEnabled
        {
            get => _isFavoriteEnabled;
            set
            {
                if (_isFavoriteEnabled == value)
                {
                    return;
                }
                _isFavoriteEnabled = value;
                OnPropertyChanged();
            }
        }

        public string RoadDescription
        {
            get => _roadDescription;
            set
            {
                if (string.Equals(_roadDescription, value))
                {
                    return;
                }
                _roadDescription = value;
                OnPropertyChanged();
            }
        }

        public string StarIconSource
        {
            get => _starIconSource;
            set
            {
                if (string.Equals(_starIconSource, value))
                {
                    return;
                }
                _starIconSource = value;
                OnPropertyChanged();
            }
        }

        public string StarIconHelpText
        {
            get => _starIconHelpText;
            set
            {
                if (string.Equals(_starIconHelpText, value))
                {
                    return;
                }
                _starIconHelpText = value;
                OnPropertyChanged();
            }
        }

        public WebCamModel WebcamModel
        {
            get => _webCamModel;
            set
            {
                if (Equals(_webCamModel, value))
                {
                    return;
                }
                _webCamModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null item leaves every property as it was.
        /// </summary>
        public override async Task UpdatePageContentAsync(WebCamModel item)
        {
            if (item != null)
            {
                // If no specific image width and height is returned, use thumb size
                if (item.ImageWidth == 0 || item.ImageHeight == 0)
                {
                    // Either side being zero replaces both. Width 0 with height 500 becomes 352 by
                    // 288, so the image is not sized from a half-known size.
                    item.ImageWidth = 352;
                    item.ImageHeight = 288;
                }
                // Assigned before the star update and the text steps below, because they read
                // WebcamModel rather than item.
                WebcamModel = item;


                // Set tabular views
                if (item.WebCamGroup != null)
                {
                    // When the group is null this step is skipped, and Directions keeps the tabs
                    // from the previously loaded camera.
                    Directions = item.WebCamGroup.Select(webcam =>
                        new WebCamDirectionModel
                        {
                            WebCam = webcam,
                            IsSelected = webcam == item
                        })
                        .ToList();
                }

                UpdateStarIconSource();

                // The same kilometre value, cast to double, is passed for both arguments.
                SetKilometerTexts((double)item.Kilometers, (double)item.Kilometers);
                // HeaderText takes precedence. Text is used only when HeaderText is null, so an
                // empty HeaderText still wins.
                RoadDescription = WebcamModel.HeaderText ?? WebcamModel.Text;

                if (WebcamModel.Road is not null)
                {
                    // Without a road, CountryImage keeps whatever value it had before.
                    CountryImage = GetCountryImage(WebcamModel.Road.CountryCode);
                }

                // Builds the label, a space, then the direction. A null Direction leaves the label
                // with a trailing space.
                DirectionOfView = string.Concat(_localizationResourceManager.GetValue(TranslationKeys.DirectionOfView), " ", WebcamModel.Direction);
                // A null group makes the lifted comparison false, and a single camera gives 1 > 1,
                // so the navigator shows only for two or more cameras.
                IsDirectionNavigatorVisible = WebcamModel.WebCamGroup?.Count > 1;

                // Initialization runs only while the navigator has no items. A null navigator or
                // null item list also counts as empty. Once it is filled, moving to another camera
                // in the group reuses the same navigator.
                if (WebcamModel.WebCamGroup?.Count > 1
                    && ItemNavigator?.AvailableItems?.Any() != true)
                {
                    await InitializeNavigatorAsync(WebcamModel.WebCamGroup, WebcamModel);
                }
            }
        }

        /// <summary>
        /// Keeps the star icon and bridator accessibility text in step with IsFavorite. It does nothing
        /// when no camera is loaded.
        /// </summary>
        private void UpdateStarIconSource()
        {
            if (WebcamModel == null)
            {
                return;
            }

            if (WebcamModel.IsFavorite)
            {
                // A filled star marks a favorite. The help text names the action a tap would take,
                // here removing it.
                StarIconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.StarFilled.svg";
                StarIconHelpText = _localizationResourceManager.GetValue(TranslationKeys.WebcamClickFavoriteDelete);
            }
            else
            {
                // An outlined star marks a camera that is not a favorite, with help text for
                // adding it.
                StarIconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.StarOutlined.svg";
                StarIconHelpText = _localizationResourceManager.GetValue(TranslationKeys.WebcamClickFavoriteAdd);
            }

        }
    }
}
