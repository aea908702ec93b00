/*
 * Base view model for the app's Prism pages. It holds the bindable state for page chrome: toolbar
 * button visibility and commands, snack bar content, and title-view street data. Each setter
 * raises PropertyChanged only when the value really changes. OnAppearing subscribes to snack bar
 * and tab-selection events and OnDisappearing removes those subscriptions, so only pages on screen
 * react, and the two must be called in pairs. Navigation is tracked for analytics, and helpers
 * cover region navigation, adding a destination, clipboard copies and delayed snack bar
 * publishing.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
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
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using Prism.AppModel;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

#endregion Usings

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    public class ViewModelBase : CommonModelBase, IInitialize, IInitializeAsync, INavigationAware, IDestructible, IPageLifecycleAware
    {
        /// <summary>
        /// Static, so every view model instance and subclass shares this one set.
        /// </summary>
        protected static readonly HashSet<string> _defaultRegionNames = new HashSet<string>()
        {
            "Destination",
            "CloseBy",
            "RouteInformation",
            "FavoritesCarousel",
            "SoldProducts",
            "FenrevoNews",
            "ConstructionSitesWebCamCarouselMainPageView",
            "TrafficWebCamCarouselMainPageView"
        };
        /// <summary>
        /// NavigateInsideRegion writes this before making the request, so it holds the requested
        /// view name even if that navigation fails.
        /// </summary>
        protected string _selectedRegionViewName;
        private readonly IAccessibilityService _accessibilityService;
        /// <summary>
        /// Only the constructor that takes a region manager assigns this. With the other
        /// constructor it stays null, and NavigateInsideRegion then throws inside its try block and
        /// only logs the error.
        /// </summary>
        private readonly IRegionManager _regionManager;
        /// <summary>
        /// Tokens from OnAppearing, kept so that OnDisappearing can remove exactly those
        /// subscriptions.
        /// </summary>
        private SubscriptionToken _showSnackBarMessageEventToken;
        private SubscriptionToken _tabBarTabRequestedEventToken;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _completeCommand;
        private bool _isBottomSheetVisible;
        private bool _isDeleteButtonVisible;
        private bool _isEditButtonVisible;
        private bool _isFilterButtonVisible;
        private bool _isFilterSet;
        private bool _isListViewButtonVisible;
        private bool _isRefreshButtonVisible;
        private bool _isSnackBarVisible;
        private bool _isTabBarMenuVisible;
        private bool _isTilesViewButtonVisible;
        private bool _isCompleteButtonVisible;
        private DelegateCommand _listViewCommand;
        private DelegateCommand _refreshCommand;
        private DelegateCommand _snackBarCommand;
        private string _snackBarCommandText;
        private string _snackBarMessage;
        private int _snackBarTimeout;
        private DelegateCommand _tilesViewCommand;
        private StreetType _titleViewStreetType;
        private string _titleViewStreetShortname;
        private string _titleView;

        /// <summary>
        /// Chains to the other constructor first, so all of its setup runs before the region
        /// manager is stored.
        /// </summary>
        public ViewModelBase(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator,
            IThemeService themeService, IRegionManager regionManager, IAccessibilityService accessibilityService, ISettings settings = null, IBrowserProxy browserProxy = null, IPageDialogService pageDialogService = null)
            : this(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService) { _regionManager = regionManager; _accessibilityService = accessibilityService; }

        /// <summary>
        /// Applies the high-contrast theme from onboarding settings each time a view model is
        /// built, then hides the toolbar buttons. The fields already default to false, so these
        /// assignments hit the equality guard and raise no change notifications.
        /// </summary>
        public ViewModelBase(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator,
            IThemeService themeService, IAccessibilityService accessibilityService, ISettings settings = null, IBrowserProxy browserProxy = null, IPageDialogService pageDialogService = null)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings, browserProxy, pageDialogService)
        {
            _accessibilityService = accessibilityService;
            themeService.ToggleHighContrastTheme(settings.Onboarding().UseHighContrast);
            IsTabBarMenuVisible = false;
            IsFilterButtonVisible = false;
            IsDeleteButtonVisible = false;
            IsEditButtonVisible = false;
            IsRefreshButtonVisible = false;
            IsListViewButtonVisible = false;
            IsTilesViewButtonVisible = false;
        }

        /// <summary>
        /// Like the other properties here, the setter returns early when the value is unchanged, so
        /// bound views are notified only of real changes.
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                if (Equals(_deleteCommand, value))
                {
                    return;
                }

                _deleteCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand EditCommand
        {
            get { return _editCommand; }
            set
            {
                if (Equals(_editCommand, value))
                {
                    return;
                }

                _editCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand CompleteCommand
        {
            get { return _completeCommand; }
            set
            {
                if (Equals(_completeCommand, value))
                {
                    return;
                }

                _completeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting this to true also republishes the image reload event through the
        /// OnPropertyChanged override; setting it to false does not.
        /// </summary>
        public bool IsBottomSheetVisible
        {
            get { return _isBottomSheetVisible; }
            set
            {
                if (_isBottomSheetVisible == value)
                {
                    return;
                }

                _isBottomSheetVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsDeleteButtonVisible
        {
            get { return _isDeleteButtonVisible; }
            set
            {
                if (_isDeleteButtonVisible == value)
                {
                    return;
                }

                _isDeleteButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditButtonVisible
        {
            get { return _isEditButtonVisible; }
            set
            {
                if (_isEditButtonVisible == value)
                {
                    return;
                }

                _isEditButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsFilterButtonVisible
        {
            get { return _isFilterButtonVisible; }
            set
            {
                if (_isFilterButtonVisible == value)
                {
                    return;
                }

                _isFilterButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsFilterSet
        {
            get { return _isFilterSet; }
            set
            {
                if (_isFilterSet == value)
                {
                    return;
                }

                _isFilterSet = value;
                OnPropertyChanged();
            }
        }

        public bool IsListViewButtonVisible
        {
            get { return _isListViewButtonVisible; }
            set
            {
                if (_isListViewButtonVisible == value)
                    return;

                _isListViewButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsRefreshButtonVisible
        {
            get { return _isRefreshButtonVisible; }
            set
            {
                if (_isRefreshButtonVisible == value)
                {
                    return;
                }

                _isRefreshButtonVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// HandleSnackBarMessage sets this last, after the message, command text, timeout and
        /// command.
        /// </summary>
        public bool IsSnackBarVisible
        {
            get { return _isSnackBarVisible; }
            set
            {
                if (_isSnackBarVisible == value)
                {
                    return;
                }

                _isSnackBarVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsTabBarMenuVisible
        {
            get { return _isTabBarMenuVisible; }
            set
            {
                if (_isTabBarMenuVisible == value)
                {
                    return;
                }

                _isTabBarMenuVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsTilesViewButtonVisible
        {
            get { return _isTilesViewButtonVisible; }
            set
            {
                if (_isTilesViewButtonVisible == value)
                    return;

                _isTilesViewButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsCompleteButtonVisible
        {
            get => _isCompleteButtonVisible;
            set
            {
                if (_isCompleteButtonVisible == value)
                    return;

                _isCompleteButtonVisible = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand ListViewCommand
        {
            get { return _listViewCommand; }
            set
            {
                if (Equals(_listViewCommand, value))
                {
                    return;
                }

                _listViewCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tab-selection requests from the event aggregator are ignored unless a subclass overrides
        /// this to return true.
        /// </summary>
        public virtual bool PageIsTab { get; } = false;

        public DelegateCommand RefreshCommand
        {
            get { return _refreshCommand; }
            set
            {
                if (Equals(_refreshCommand, value))
                {
                    return;
                }

                _refreshCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand SnackBarCommand
        {
            get => _snackBarCommand;
            set
            {
                if (Equals(_snackBarCommand, value))
                    return;

                _snackBarCommand = value;
                OnPropertyChanged();
            }
        }

        public string SnackBarCommandText
        {
            get => _snackBarCommandText;
            set
            {
                // Ordinal comparison treats two nulls as equal and is case-sensitive, so a change
                // in letter case alone still notifies.
                if (string.Equals(_snackBarCommandText, value, StringComparison.Ordinal))
                    return;

                _snackBarCommandText = value;
                OnPropertyChanged();
            }
        }

        public string SnackBarMessage
        {
            get => _snackBarMessage;
            set
            {
                if (string.Equals(_snackBarMessage, value, StringComparison.Ordinal))
                    return;

                _snackBarMessage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every HandleSnackBarMessage call reloads this from global settings, so a value set here
        /// directly lasts only until the next snack bar.
        /// </summary>
        public int SnackBarTimeout
        {
            get => _snackBarTimeout;
            set
            {
                if (_snackBarTimeout == value)
                    return;

                _snackBarTimeout = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand TilesViewCommand
        {
            get { return _tilesViewCommand; }
            set
            {
                if (Equals(_tilesViewCommand, value))
                    return;

                _tilesViewCommand = value;
                OnPropertyChanged();
            }
        }

        public StreetType TitleViewStreetType
        {
            get => _titleViewStreetType;
            set
            {
                if (_titleViewStreetType == value)
                    return;

                _titleViewStreetType = value;
                OnPropertyChanged();
            }
        }

        public string TitleViewStreetShortname
        {
            get => _titleViewStreetShortname;
            set
            {
                if (string.Equals(_titleViewStreetShortname, value, StringComparison.Ordinal))
                    return;

                _titleViewStreetShortname = value;
                // The derived icon flag is raised too, because it has no setter of bridator own to
                // notify the view.
                OnPropertyChanged(nameof(IsTitleViewStreetIconVisible));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Computed on each read, with no backing field. Example: null, empty or all-space text
        /// hides the icon, and any visible character shows it.
        /// </summary>
        public bool IsTitleViewStreetIconVisible => !string.IsNullOrWhiteSpace(TitleViewStreetShortname);

        /// <summary>
        /// Because it is declared with new, it hides the base Title. Code that holds this object as
        /// a CommonModelBase reads and writes the base member, not this field.
        /// </summary>
        public new string Title
        {
            get => _titleView;
            set
            {
                if (string.Equals(_titleView, value, StringComparison.Ordinal))
                    return;

                _titleView = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Empty lifecycle hooks for subclasses to override; the base versions do nothing.
        /// </summary>
        public virtual void Destroy() { }

        public virtual void Initialize(INavigationParameters parameters) { }

        public virtual Task InitializeAsync(INavigationParameters parameters) => Task.CompletedTask;

        /// <summary>
        /// Clears the base edit-location flag, disables gestures and asks images to reload, then
        /// subscribes. Each call overwrites both tokens. A second OnAppearing without an
        /// OnDisappearing in between leaves the earlier subscriptions with no token to remove them.
        /// </summary>
        public virtual void OnAppearing()
        {
            CommonModelBase.IsNavigatedToEditLocation = false;
            IsGestureEnabled = false;
            _eventAggregator.GetEvent<CustomImageReloadEvent>().Publish();
            _showSnackBarMessageEventToken = _eventAggregator.GetEvent<SnackBarMessageEvent>()
                .Subscribe(arguments =>
                {
                    // Every page subscribed at publish time handles the message, so two pages on
                    // screen both take it.
                    HandleSnackBarMessage(arguments.Message, arguments.CommandText, arguments.Action);
                });
            _tabBarTabRequestedEventToken = _eventAggregator.GetEvent<Events.TabBarTabRequestedEvent>()
                .Subscribe(async tabParams =>
                {
                    // Non-tab pages stop here, so only tab pages act on the request.
                    if (!PageIsTab) { return; }

                    // The event can be published from any thread, so tab selection is moved to the
                    // main thread, where UI changes must happen.
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        return await NavigationService.SelectTabAsync(tabParams.TabName);
                    });
                });
        }

        /// <summary>
        /// Removes only the subscriptions whose tokens the last OnAppearing stored.
        /// </summary>
        public virtual void OnDisappearing()
        {
            _eventAggregator.GetEvent<SnackBarMessageEvent>().Unsubscribe(_showSnackBarMessageEventToken);
            _eventAggregator.GetEvent<Events.TabBarTabRequestedEvent>().Unsubscribe(_tabBarTabRequestedEventToken);
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        { }

        /// <summary>
        /// Tracks the page under the value CommonHelper.GetDescription returns for this object. If
        /// that is null, the runtime type name is used, always with path "/". Example: a subclass
        /// MapViewModel with no description is tracked as "MapViewModel".
        /// </summary>
        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            var pageName = GetType().Name;
            var title = CommonHelper.GetDescription(this);

            _matomoAnalytics.TrackPage(title ?? pageName, "/");
            _log.Info("Navigated to {0}", pageName);
        }

        /// <summary>
        /// Logged as a tab-activated navigation event named by the caller, separate from the page
        /// tracking in OnNavigatedTo.
        /// </summary>
        public void TrackTabAppearing(string pageName)
        {
            _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.TabActivated, pageName);
        }

        protected async Task AddDestinationAsync(IDestinationManager destinationManager)
        {
            // Tracked when the flow starts, whether or not a destination is later saved.
            _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.MenuItemClicked, "Tabbar Plus: Add destination");

            var navigationParameters = new NavigationParameters()
            {
                {
                    "RegionCallback", new Action<DestinationModel>(async (destinationModel) =>
                {
                    try
                    {
                        if (destinationModel == null)
                        {
                            // do not save destination if no data is provided
                            return;
                        }

                        await destinationManager.SaveDestinationAsync(destinationModel, true);

                        // Counted only after the save returns without throwing.
                        _matomoAnalytics.TrackEvent(MatomoCategory.Usage, MatomoAction.ItemCreated, "Destination");
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex.Message, ex);
                    }
                })
                }
            };
            // Returns once navigation completes; the save happens only if and when the callback is
            // invoked.
            await NavigationService.NavigateAsync("DestinationDetails", navigationParameters);
        }

        /// <summary>
        /// Blank text returns before the clipboard is touched. After writing, the text is read
        /// back, and the snack bar confirms only on an exact, case-sensitive match with the
        /// message. Otherwise nothing is shown.
        /// </summary>
        protected async Task ExecuteCopyToClipboard(IClipboard clipboard, string message)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            await clipboard.SetTextAsync(message);
            // If the clipboard reports no text after writing, the method ends without any message.
            if (clipboard.HasText)
            {
                var copyTextDataToCheck = await clipboard.GetTextAsync();
                if (message.Equals(copyTextDataToCheck))
                {
                    // The translated template is formatted with the message as its argument, so
                    // the confirmation shows the copied text.
                    HandleSnackBarMessage(string.Format(TranslationHelper.GetResource(TranslationKeys.CopiedToClipboard), message));
                }
            }
        }

        /// <summary>
        /// Runs the base notification first. Then, for IsBottomSheetVisible only, it republishes
        /// the image reload event when the sheet has just become visible.
        /// </summary>
        public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(IsBottomSheetVisible))
            {
                if (IsBottomSheetVisible)
                {
                    // Whenever BottomSheet is required reload images
                    _eventAggregator.GetEvent<CustomImageReloadEvent>().Publish();
                }
            }
        }

        /// <summary>
        /// Any exception from the request is logged and swallowed, so callers never see a failed
        /// region navigation. Requests that do start report their outcome to
        /// RegionNavigationCallback.
        /// </summary>
        protected void NavigateInsideRegion(string regionName, string regionViewName, INavigationParameters navigationParameters = null)
        {
            try
            {
                _selectedRegionViewName = regionViewName;
                _regionManager.RequestNavigate(regionName, regionViewName, RegionNavigationCallback, navigationParameters);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Passing only showSnackBar: false also clears the message, command text and command,
        /// because HandleSnackBarMessage replaces every field.
        /// </summary>
        protected virtual void PreparePage()
        {
            IsBottomSheetVisible = false;
            HandleSnackBarMessage(showSnackBar: false);
        }

        /// <summary>
        /// Every call replaces all snack bar fields at once. Any argument left out resets bridator field
        /// to null, and the timeout is always reloaded from global settings.
        /// </summary>
        protected override void HandleSnackBarMessage(string message = null, string commandText = null, Action action = null, bool showSnackBar = true)
        {
            SnackBarMessage = message;
            SnackBarCommandText = commandText;
            SnackBarTimeout = _settings.Global().SnackBarTimeout;
            // Each action gets wrapped in a new DelegateCommand; with no action the command is
            // null.
            SnackBarCommand = action != null ? new DelegateCommand(action) : null;
            // Visibility is set last, so the content bindings already hold the new values when the
            // bar appears.
            IsSnackBarVisible = showSnackBar;
            // Called on every call, including hides, with whatever message was passed, even null.
            _accessibilityService.SpeakText(message);
        }

        /// <summary>
        /// The event is published after a delay, 1000 ms by default. Only
        /// pages that are on screen at that moment are subscribed to receive it.
        /// </summary>
        protected async Task PrepareAndPublishSnackbarEvent(string message,
            string commandText = null,
            Action commandAction = null,
            int publishingDelayInMs = 1000)
        {
            // A null command text becomes an empty string here, so receivers set
            // SnackBarCommandText to empty rather than null.
            var snackBarMessageParameters = new SnackBarMessageEventParams(message,
                                    commandText: commandText ?? string.Empty,
                                    action: commandAction);

            // Task.Delay treats 0 as no wait and -1 as waiting forever, and throws for any other
            // negative value. The page that starts this can disappear during the wait and then
            // miss its own message.
            await Task.Delay(publishingDelayInMs);
            _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(snackBarMessageParameters);
        }
    }
}
