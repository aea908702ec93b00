using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    /// <summary>
    /// Defines the base info-view that display details about a history event
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    public abstract class BaseDetailsPageViewModel<T> : ViewModelBase where T : class
    {
        /// <summary>
        /// The bootstrapper
        /// </summary>
        private readonly IBootstrapper _bootstrapper;
        /// <summary>
        /// The region manager
        /// </summary>
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// The all items
        /// </summary>
        private IEnumerable<T> _allItems;
        /// <summary>
        /// The selected item
        /// </summary>
        private T _selectedItem;
        /// <summary>
        /// The country image
        /// </summary>
        private string _countryImage;
        /// <summary>
        /// The custom pins
        /// </summary>
        private IList<CustomPin> _customPins;
        /// <summary>
        /// Determines whether [is navigator visible].
        /// </summary>
        private bool _isNavigatorVisible;
        /// <summary>
        /// The is sign square
        /// </summary>
        private bool _isSignSquare;
        /// <summary>
        /// Gets or sets a value indicating whether [is map button visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is map button visible]; otherwise, <c>false</c>.
        /// </value>
        private bool _isMapButtonVisible;
        /// <summary>
        /// The navigator
        /// </summary>
        private NavigationManager<T> _itemNavigator;
        /// <summary>
        /// The kilometer from text
        /// </summary>
        private string _kilometerFromText;
        /// <summary>
        /// The kilometer to text
        /// </summary>
        private string _kilometerToText;
        /// <summary>
        /// The navigate to map command
        /// </summary>
        private DelegateCommand _navigateToMapCommand;
        /// <summary>
        /// The navigation command
        /// </summary>
        private DelegateCommand _navigationCommand;
        /// <summary>
        /// The navigator next command
        /// </summary>
        private DelegateCommand _navigatorNextCommand;
        /// <summary>
        /// The navigator previous command
        /// </summary>
        private DelegateCommand _navigatorPreviousCommand;
        /// <summary>
        /// The navigator select object command
        /// </summary>
        private DelegateCommand<T> _navigatorSelectObjectCommand;

        /// <summary>
        /// Gets the matomo tracking action.
        /// </summary>
        /// <value>
        /// The matomo tracking action.
        /// </value>
        public abstract MatomoAction MatomoTrackingAction { get; }

        /// <summary>
        /// The update page content feature
        /// </summary>
        /// <returns></returns>
        public abstract Task UpdatePageContentAsync(T item);

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDetailsPageViewModel{T}"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="matomoAnalytics">The matomo analytics.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="themeService">The theme service.</param>
        /// <param name="regionManager">The region manager.</param>
        /// <param name="bootstrapper">The bootstrapper.</param>
        /// <param name="accessibilityService">The accessibility service.</param>
        public BaseDetailsPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IRegionManager regionManager,
            IBootstrapper bootstrapper,
            IAccessibilityService accessibilityService,
            ISettings settings,
            IBrowserProxy browserProxy,
            IPageDialogService pageDialogService) :
            base(log,
                 navigationService,
                 matomoAnalytics,
                 eventAggregator,
                 themeService,
                 regionManager,
                 accessibilityService,
                 settings,
                 browserProxy,
                 pageDialogService)
        {
            _bootstrapper = bootstrapper;
            _regionManager = regionManager;
        }

        /// <summary>
        /// Gets or sets the country image.
        /// </summary>
        /// <value>
        /// The country image.
        /// </value>
        public string CountryImage
        {
            get => _countryImage;
            set
            {
                if (string.Equals(_countryImage, value, StringComparison.Ordinal))
                {
                    return;
                }

                _countryImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the custom pins.
        /// </summary>
        /// <value>
        /// The custom pins.
        /// </value>
        public IList<CustomPin> CustomPins
        {
            get => _customPins; set
            {
                if (Equals(CustomPins, value))
                {
                    return;
                }

                _customPins = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is navigator visible.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is navigator visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsNavigatorVisible
        {
            get => _isNavigatorVisible;
            set
            {
                if (_isNavigatorVisible == value)
                {
                    return;
                }

                _isNavigatorVisible = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is sign square.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is sign square; otherwise, <c>false</c>.
        /// </value>
        public bool IsSignSquare
        {
            get => _isSignSquare;
            set
            {
                if (_isSignSquare == value)
                {
                    return;
                }

                _isSignSquare = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is map button visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is map button visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsMapButtonVisible
        {
            get => _isMapButtonVisible;
            set
            {
                if (_isMapButtonVisible == value)
                {
                    return;
                }

                _isMapButtonVisible = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the item navigator.
        /// </summary>
        /// <value>
        /// The item navigator.
        /// </value>
        public NavigationManager<T> ItemNavigator { get => _itemNavigator; set { if (Equals(ItemNavigator, value)) { return; } _itemNavigator = value; OnPropertyChanged(); } }
        /// <summary>
        /// Gets or sets the kilometer from text.
        /// </summary>
        /// <value>
        /// The kilometer from text.
        /// </value>
        public string KilometerFromText
        {
            get => _kilometerFromText;
            set
            {
                if (string.Equals(_kilometerFromText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _kilometerFromText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the kilometer to text.
        /// </summary>
        /// <value>
        /// The kilometer to text.
        /// </value>
        public string KilometerToText
        {
            get => _kilometerToText;
            set
            {
                if (string.Equals(_kilometerToText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _kilometerToText = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the navigate to map command.
        /// </summary>
        /// <value>
        /// The navigate to map command.
        /// </value>
        public DelegateCommand NavigateToMapCommand { get => _navigateToMapCommand; set { if (Equals(_navigateToMapCommand, value)) { return; } _navigateToMapCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Gets or sets the navigation command.
        /// </summary>
        /// <value>
        /// The navigation command.
        /// </value>
        public DelegateCommand NavigationCommand { get => _navigationCommand; set { if (Equals(_navigationCommand, value)) { return; } _navigationCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Gets or sets the navigator next command.
        /// </summary>
        /// <value>
        /// The navigator next command.
        /// </value>
        public DelegateCommand NavigatorNextCommand { get => _navigatorNextCommand; set { if (Equals(_navigatorNextCommand, value)) { return; } _navigatorNextCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Gets or sets the navigator previous command.
        /// </summary>
        /// <value>
        /// The navigator previous command.
        /// </value>
        public DelegateCommand NavigatorPreviousCommand { get => _navigatorPreviousCommand; set { if (Equals(_navigatorPreviousCommand, value)) { return; } _navigatorPreviousCommand = value; OnPropertyChanged(); } }
        /// <summary>
        /// Gets or sets the navigator select object command.
        /// </summary>
        /// <value>
        /// The navigator select object command.
        /// </value>
        public DelegateCommand<T> NavigatorSelectObjectCommand
        {
            get => _navigatorSelectObjectCommand;
            set
            {
                if (Equals(NavigatorSelectObjectCommand, value)) return;
                _navigatorSelectObjectCommand = value; OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes the item navigator.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="selectedItem">The selected item.</param>
        public async Task InitializeNavigatorAsync(IEnumerable<T> items, T selectedItem)
        {
            try
            {
                await StartLoadingActivityIndicator();

                // The navigator is only built for two or more items with a known selection; a
                // single item or a null list leaves nothing to step through, so the next/previous
                // commands are cleared below.
                if (items?.Count() > 1 && selectedItem != null)
                {
                    ItemNavigator = new NavigationManager<T>();
                    await ItemNavigator.InitializeAsync(items, selectedItem);

                    // Each handler reads ItemNavigator when it runs, not when it is created, so a
                    // navigator replaced by a later call is the one that gets stepped.
                    NavigatorNextCommand = new DelegateCommand(async () => await ExecuteNavigatorTappedAsync(ItemNavigator?.NextCommand));
                    NavigatorPreviousCommand = new DelegateCommand(async () => await ExecuteNavigatorTappedAsync(ItemNavigator?.PreviousCommand));
                    NavigatorSelectObjectCommand = new DelegateCommand<T>(async (T item) => await ExecuteNavigatorTappedAsync(ItemNavigator?.SelectObjectCommand, item));
                    return;
                }

                // An empty navigator is still assigned so bindings and UpdateContentAsync see a
                // non-null instance whose AvailableItems count keeps IsNavigatorVisible false.
                ItemNavigator = new NavigationManager<T>();

                // Clearing these commands stops stale handlers from a previous item list from
                // stepping through a navigator that no longer matches the page.
                NavigatorPreviousCommand = null;
                NavigatorNextCommand = null;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed so a failed navigator setup leaves the detail
                // page usable; the finally block still stops the loading indicator.
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }

        /// <summary>
        /// Initializes the webcam region.
        /// </summary>
        /// <param name="webcams">The webcams.</param>
        /// <param name="regionName">Name of the region.</param>
        public void InitializeWebcamRegion(IEnumerable<WebCamModel> webcams, string regionName, ShowWebCamOrigin origin)
        {
            // Navigation is skipped silently when the view has not registered the region, so
            // calling this before the region exists shows no carousel.
            if (_regionManager.Regions.ContainsRegionWithName(regionName))
            {
                var navigationParams = new NavigationParameters()
                {
                    {NavigationParameterNames.WebCamModels, webcams },
                    { NavigationParameterNames.WebCamClickable, true},
                    { NavigationParameterNames.WebCamShowCarouselTextIndicator, false },
                    { NavigationParameterNames.WebCamDetailsOrigin, origin },
                    {NavigationParameterNames.DataInitialized, _bootstrapper.AppInitState.WebCamsInitialized },
                    {NavigationParameterNames.WebCamEmptyText, TranslationKeys.NoCamsFoundNearby },
                };

                // The carousel receives the webcams together with the bootstrapper's
                // initialization flag, so it can tell "not loaded yet" apart from "none nearby"
                // and use the empty text only for the latter.
                _regionManager.RequestNavigate(regionName: regionName, uri: "WebCamCarouselView", RegionNavigationCallback, navigationParams);
            }
        }

        /// <summary>
        /// Called when [navigated to].
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // OnNavigatedTo is async void, so every failure has to be caught here; an
                // exception escaping it could not be observed by the caller.
                await StartActivityIndicator();

                var selectedItem = parameters?.GetValue<T>(NavigationParameterNames.PointOfInterest);
                // Without a selected item no content is loaded at all, but the origin is still
                // tracked below.
                if (selectedItem != null)
                {
                    _allItems = parameters?.GetValue<IEnumerable<T>>(NavigationParameterNames.PointOfInterestNavigatorList);
                    _selectedItem = selectedItem as T;
                    // The map button is hidden only when the flag is explicitly true; a missing
                    // parameter leaves it visible.
                    IsMapButtonVisible = parameters?.GetValue<bool>(NavigationParameterNames.DisableMapNavigationButtons) != true;

                    // The navigator has to exist before UpdateContentAsync runs, because that
                    // method reads ItemNavigator.AvailableItems to decide navigator visibility.
                    await InitializeNavigatorAsync(_allItems, _selectedItem);
                    await UpdateContentAsync(_selectedItem);
                }

                // Analytics runs on every arrival, including arrivals that carried no item.
                TrackOriginPage(parameters);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// Sets the kilometer texts.
        /// </summary>
        /// <param name="kmFrom">The km from.</param>
        /// <param name="kmTo">The km to.</param>
        public virtual void SetKilometerTexts(double kmFrom, double kmTo)
        {
            // The start text is shown whenever either bound is non-zero, so a range of 0 to 5
            // shows "• km 0.00". Both at zero means no location and shows nothing.
            KilometerFromText = kmTo != 0 || kmFrom != 0 ? $"• km {kmFrom:0.00}" : string.Empty;
            // The end text only appears for a proper range; kmFrom 12.5 and kmTo 15 gives "• km
            // 12.50" and "- km 15.00", while an equal or smaller kmTo shows only the start. The
            // 0.00 format follows the current culture's decimal separator.
            KilometerToText = kmTo > kmFrom ? $"- km {kmTo:0.00}" : string.Empty;
        }

        /// <summary>
        /// Tracks the origin page.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        protected void TrackOriginPage(INavigationParameters parameters)
        {
            var pageType = parameters?.GetValue<System.Type>(NavigationParameterNames.OriginPageType);

            // Callers that pass no origin page type produce no navigation event.
            if (pageType == null)
            {
                return;
            }

            var originDescription = pageType.GetDescription();
            _log.Debug("Page navigation origin description: " + originDescription);
            // The event is recorded under the Navigation category, with the subclass's action and
            // the origin page's description as the label.
            _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoTrackingAction, originDescription);
        }

        /// <summary>
        /// Gets the country image.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <returns></returns>
        protected string GetCountryImage(string countryCode)
        {
            // The code is lower-cased to match the embedded flag resource name, so "DE" and "de"
            // resolve to the same file. A null code gives a name that matches no flag.
            return $"BRIDATOR.FENREVO.Unterwegs.Common.Resources.Flags.{countryCode?.ToLower()}.svg";
        }

        /// <summary>
        /// Executes the navigation command.
        /// </summary>
        /// <param name="command">The command.</param>
        private async Task ExecuteNavigatorTappedAsync(DelegateCommand command)
        {
            try
            {
                await StartActivityIndicator();

                // The command moves ItemNavigator.SelectedItem; the page is then rebuilt from that
                // selection, not from any value passed in.
                command?.Execute();

                // If the navigator has no selection after the step, UpdateContentAsync navigates
                // back and shows the error notice.
                await UpdateContentAsync(ItemNavigator.SelectedItem);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// Executes the navigator tapped asynchronous.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private async Task ExecuteNavigatorTappedAsync(Command<T> command, T item)
        {
            try
            {
                await StartActivityIndicator();
                // Selecting a specific item goes through the navigator's own command so bridator
                // selection and available items stay in step with what the page shows.
                command?.Execute(item as T);

                await UpdateContentAsync(ItemNavigator.SelectedItem);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopActivityIndicator();
            }
        }

        /// <summary>
        /// Updates the content.
        /// </summary>
        /// <param name="selectedItem">The selected item.</param>
        /// <returns></returns>
        private async Task UpdateContentAsync(T selectedItem)
        {
            // A missing item cannot be rendered, so the user is sent back and told the details
            // failed to load, not left on an empty page.
            if (selectedItem == null)
            {
                _log.Error($"Selected item of type {typeof(T)} is null", null);

                // Going back happens before the snack bar is published, so the notice appears on
                // the page the user returns to.
                await NavigationService.GoBackAsync();

                _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(TranslationHelper.GetResource(TranslationKeys.ErrorLoadingDetailsPage), null, null, true));
                return;
            }

            // Subclasses fill in their type-specific fields here and only ever receive a non-null
            // item.
            await UpdatePageContentAsync(selectedItem);

            // The step-through controls show only with more than one item and while map navigation
            // is allowed, so pages opened with map navigation disabled never show them.
            IsNavigatorVisible = ItemNavigator?.AvailableItems?.Count > 1 && IsMapButtonVisible;
        }
    }
}
