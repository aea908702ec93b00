/*
 * A view model for a page of important messages: info items ordered by priority, and priority
 * traffic messages. On navigation it starts a loading indicator and sets IsOffline from the
 * network state. When online, it fetches both lists in a background task and assigns each one on
 * the main thread as it arrives. It then shows a "no messages" box only when both lists are empty.
 * The indicator is stopped in a finally block, so it stops after success, failure or offline
 * alike.
 */
using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Prism.Regions.Navigation;
using Xamarin.Essentials.Interfaces;
using Prism.Events;
using Prism.Commands;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;
using System.Collections.ObjectModel;
using System.Linq;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    public class ImportantMessagesPageViewModel : RegionModelBase
    {
        private readonly IConnectivity _connectivity;
        private readonly ITrafficManager _trafficManager;
        private readonly IVInfoManager _vInfoManager;
        private bool _isOffline;
        private DelegateCommand<string> _openLinkCommand;
        private ObservableCollection<TrafficModel> _priorityMessages;
        private bool _showNoMessagesAvailableInfoBox;
        private ObservableCollection<VInfoUiModel> _vInfos;

        public ImportantMessagesPageViewModel(
            ILoggerProxy log,
            IMatomoAnalyticsDecorator matomoAnalytics,
            INavigationServiceProxy navigationService,
            IEventAggregator eventAggregator,
            IConnectivity connectivity,
            IVInfoManager vInfoManager,
            IBrowserProxy browserProxy,
            ITrafficManager trafficManager,
            ISettings settings) : base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _connectivity = connectivity;
            _vInfoManager = vInfoManager;
            _trafficManager = trafficManager;

            // Each tap logs an analytics event that carries the URL, then opens the URL through
            // the browser proxy.
            OpenLinkCommand = new DelegateCommand<string>(async (url) =>
            {
                _matomoAnalytics.TrackEvent(MatomoCategory.Navigation, MatomoAction.ImportantMessageClicked, "URL: " + url);
                await browserProxy.OpenAsync(url);
            });
        }

        // ReSharper disable once ConvertToAutoPropertyWhenPossible
        public bool IsOffline
        {
            get => _isOffline;
            set => SetProperty(ref _isOffline, value);
        }

        public DelegateCommand<string> OpenLinkCommand
        {
            get => _openLinkCommand;
            set => SetProperty(ref _openLinkCommand, value);
        }

        public ObservableCollection<TrafficModel> PriorityMessages
        {
            get => _priorityMessages;
            private set => SetProperty(ref _priorityMessages, value);
        }

        public bool ShowNoMessagesAvailableInfoBox
        {
            get => _showNoMessagesAvailableInfoBox;
            set => SetProperty(ref _showNoMessagesAvailableInfoBox, value);
        }

        public ObservableCollection<VInfoUiModel> VInfos
        {
            get => _vInfos;
            private set => SetProperty(ref _vInfos, value);
        }

        /// <summary>
        /// This runs as async void, so the navigation caller does not wait. Exceptions are logged
        /// below, and the finally block still stops the indicator.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                base.OnNavigatedTo(navigationContext);

                await StartLoadingActivityIndicator();

                // Any network state other than full internet access, such as local-only access,
                // counts as offline.
                IsOffline = _connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet;

                // When offline, the collections and the no-messages flag keep their previous
                // values; on a first visit they stay unset.
                if (!IsOffline)
                {
                    //Loading VInfo
                    await Task.Run(async () =>
                    {
                        var vInfos = await _vInfoManager.GetVInfoAsync();
                        // A null result becomes an empty collection. Items are sorted ascending by
                        // Priority after conversion.
                        var orderedVInfos = vInfos?.Select(x => x.Convert()).OrderBy(x => x.Priority).ToList();
                        await Device.InvokeOnMainThreadAsync(() => VInfos = new ObservableCollection<VInfoUiModel>(orderedVInfos ?? Enumerable.Empty<VInfoUiModel>()));

                        //Loading Priority Traffic Events
                        var trafficMessages = await _trafficManager.GetPriorityTrafficMessagesAsync();
                        // Traffic messages are fetched only after the info list has been assigned,
                        // so the info items can appear before the traffic messages do.
                        await Device.InvokeOnMainThreadAsync(() => PriorityMessages = new ObservableCollection<TrafficModel>(trafficMessages ?? Enumerable.Empty<TrafficModel>()));
                    });

                    await Device.InvokeOnMainThreadAsync(() =>
                    {
                        // The box is shown only when both lists are null or empty. For example, 0
                        // info items and 2 traffic messages give false.
                        var showNoMessagesAvailableInfoBox = VInfos?.Any() != true && PriorityMessages?.Any() != true;
                        ShowNoMessagesAvailableInfoBox = showNoMessagesAvailableInfoBox;
                        return showNoMessagesAvailableInfoBox;
                    });
                }
            }
            catch (Exception e)
            {
                // Collections assigned before the exception stay on screen. Only the message is
                // logged along with the exception.
                _log.Error(e.Message, e);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }
    }
}
