/*
 * A view model for a page that shows emergency information tiles, optionally preceded by a local
 * hint tile announcing an app update. On navigation it records the installed app version, decides
 * from the stored deadline whether the update tile belongs in the list, and adds converted
 * emergency infos when internet access is available. It then publishes the list as a new bound
 * collection on the main thread, and derives the message flag and bottom padding from it. The
 * update tile's close command moves the stored deadline to now and removes that same tile
 * instance. The global settings for LastAppVersion and the deadline are shared by the version
 * check, the tile decision and the close handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Prism.Regions.Navigation;
using Prism.Services;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    public class EmergencyMessagePageViewModel : RegionModelBase
    {
        private readonly IConnectivity _connectivity;
        private readonly IEmergencyInfoManager _emergencyInfoManager;
        private readonly IAppInfoProvider _appInfoProvider;
        private readonly LocalizationResourceManager _localizationResourceManager;
        /// <summary>
        /// This holds the exact tile instance placed in the list, so the close handler can remove
        /// it by reference.
        /// </summary>
        private EmergencyInfoUiModel _appUpdateInfoTile;
        private ObservableCollection<EmergencyInfoUiModel> _emergencyInfos;
        private bool _hasEmergencyMessages;
        private DelegateCommand<string> _openLinkCommand;
        private Thickness _contentPadding;

        public EmergencyMessagePageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ISettings settings,
            IBrowserProxy browserProxy,
            IConnectivity connectivity,
            IAppInfoProvider appInfoProvider,
            IEmergencyInfoManager emergencyInfoManager,
            LocalizationResourceManager localizationResourceManager,
            IPageDialogService pageDialogService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings, browserProxy, pageDialogService)
        {
            _connectivity = connectivity;
            _emergencyInfoManager = emergencyInfoManager;
            _appInfoProvider = appInfoProvider;
            _localizationResourceManager = localizationResourceManager;

            // Each tap logs an analytics event that carries the URL, then opens the URL through
            // the browser proxy.
            OpenLinkCommand = new DelegateCommand<string>(async (url) =>
            {
                _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.EmergencyMessageClicked, "URL: " + url);
                await browserProxy.OpenAsync(url);
            });
        }

        public ObservableCollection<EmergencyInfoUiModel> EmergencyInfos
        {
            get => _emergencyInfos;
            private set => SetProperty(ref _emergencyInfos, value);
        }

        // ReSharper disable once ConvertToAutoPropertyWhenPossible
        public bool HasEmergencyMessages
        {
            get => _hasEmergencyMessages;
            set => SetProperty(ref _hasEmergencyMessages, value);
        }

        public DelegateCommand<string> OpenLinkCommand
        {
            get => _openLinkCommand;
            set => SetProperty(ref _openLinkCommand, value);
        }

        public Thickness ContentPadding
        {
            get => _contentPadding;
            set => SetProperty(ref _contentPadding, value);
        }

        /// <summary>
        /// This runs as async void, so the navigation caller does not wait for loading. Failures
        /// are caught and logged here instead of reaching the caller.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            IList<EmergencyInfoUiModel> emergencyInfos;
            try
            {
                base.OnNavigatedTo(navigationContext);

                // Must run before the deadline check below so that a fresh version install sets
                // bridator deadline before the tile decision is made.
                CheckAndUpdateStaticInfoTileSettings();

                // The list is built locally and swapped into the bound property once, so the
                // background fetch never modifies a collection that the UI is bound to.
                emergencyInfos = new List<EmergencyInfoUiModel>();

                // The tile appears only while the flag is set and the current time is strictly
                // before the deadline. For example, if a new version is detected at time T, the
                // deadline becomes T plus 5 days (432000 seconds). The tile shows at T plus 3
                // days, is hidden at T plus 6 days, and is hidden immediately after it is closed.
                if (_settings.Global().ShowUpdateInfoTile && DataTimeHelper.ToUnixTimeSeconds(DateTime.UtcNow) < _settings.Global().NewAppVersionTileDisappearingDeadlineUnixTime)
                {
                    emergencyInfos.Add(GetAppUpdateInfoTile());
                }

                // Without internet access the fetch is skipped, and the list may still hold just
                // the update tile.
                if (_connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    // The fetch and conversion run off the UI thread. The collection is assigned
                    // afterwards on the main thread.
                    await Task.Run(async () =>
                    {
                        // A null result from the manager adds nothing, so the update tile stays.
                        emergencyInfos.AddRange((await _emergencyInfoManager.GetApplicableEmergencyInfoAsync())?.Select(x => x.Convert()) ?? Enumerable.Empty<EmergencyInfoUiModel>());
                    });
                }

                await Device.InvokeOnMainThreadAsync(() => EmergencyInfos = new ObservableCollection<EmergencyInfoUiModel>(emergencyInfos ?? Enumerable.Empty<EmergencyInfoUiModel>()));

                HasEmergencyMessages = EmergencyInfos?.Any() ?? false;

                // A bottom padding of 32 is used while any tile is shown, and 0 when the list is
                // empty. The close handler applies the same rule.
                ContentPadding = new Thickness(0, 0, 0, HasEmergencyMessages ? 32 : 0);
            }
            catch (Exception exc)
            {
                _log.Error(exc.Message, exc);
            }
        }

        /// <summary>
        /// Each call creates a new tile and overwrites the stored reference, so only the most
        /// recently built tile can be removed by its close command.
        /// </summary>
        private EmergencyInfoUiModel GetAppUpdateInfoTile()
        {
            _appUpdateInfoTile = new EmergencyInfoUiModel
            {
                Type = "hint",
                Text = _localizationResourceManager.GetValue(TranslationKeys.AppInfoUpdateText),
                CloseCommand = new DelegateCommand(RemoveAppVersionInfoTileUntilNextUpdate),
            };
            return _appUpdateInfoTile;
        }

        /// <summary>
        /// Check app version and decide if the tile should be shown
        /// </summary>
        private void CheckAndUpdateStaticInfoTileSettings()
        {
            var appVersion = _appInfoProvider.GetCurrentAppVersion();
            // A version that differs from the stored one, including the first run when nothing is
            // stored, restarts the 5-day display window. An unchanged version leaves an earlier or
            // closed deadline as it is.
            if (appVersion != _settings.Global().LastAppVersion)
            {
                _settings.Global().LastAppVersion = appVersion;
                _settings.Global().NewAppVersionTileDisappearingDeadlineUnixTime = DataTimeHelper.ToUnixTimeSeconds(DateTime.UtcNow.AddDays(5));
            }
        }

        /// <summary>
        /// Setting the deadline to now makes the strict comparison in OnNavigatedTo fail on later
        /// visits until a version change resets it. The current list is then updated in place.
        /// </summary>
        private void RemoveAppVersionInfoTileUntilNextUpdate()
        {
            _settings.Global().NewAppVersionTileDisappearingDeadlineUnixTime = DataTimeHelper.ToUnixTimeSeconds(DateTime.UtcNow);
            EmergencyInfos.Remove(_appUpdateInfoTile);
            HasEmergencyMessages = EmergencyInfos.Any();
            ContentPadding = new Thickness(0, 0, 0, HasEmergencyMessages ? 32 : 0);
        }
    }
}
