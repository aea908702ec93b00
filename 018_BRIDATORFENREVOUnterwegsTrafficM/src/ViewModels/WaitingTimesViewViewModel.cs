/*
 * Shows travel-time entries when the view is navigated to: a cached copy first, then a fresh fetch
 * that replaces it. OnNavigatedTo starts the loading indicator, loads from the cache, awaits the
 * manager's fetch and writes the result back to the cache under this type's name, stopping the
 * indicator in every case. Each load resets the no-messages flag from the list count, and errors
 * are logged, not rethrown.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Regions.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.ViewModels
{
    internal class WaitingTimesViewViewModel : RegionModelBase
    {
        #region Private fields

        private readonly ITravelTimesManager _travelTimeManager;
        private bool _showNoMessagesAvailableInfoBox;
        private ObservableCollection<TravelTimeModel> _waitingTimes;

        #endregion Private fields

        #region Public Constructors

        public WaitingTimesViewViewModel(ILoggerProxy log, IMatomoAnalyticsDecorator matomoAnalytics, INavigationServiceProxy navigationService, IEventAggregator eventAggregator,
                                    ISettings settings, ITravelTimesManager travelTimeManager) :
                                    base(log, navigationService, matomoAnalytics, eventAggregator, settings)
        {
            _travelTimeManager = travelTimeManager;
            ShowDetails = new DelegateCommand<TravelTimeModel>(model =>{});
        }

        #endregion Public Constructors

        #region Public Properties

        public DelegateCommand<TravelTimeModel> ShowDetails { get; }

        public bool ShowNoMessagesAvailableInfoBox
        {
            get => _showNoMessagesAvailableInfoBox;
            set
            {
                if (_showNoMessagesAvailableInfoBox == value) { return; }
                _showNoMessagesAvailableInfoBox = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TravelTimeModel> WaitingTimes
        {
            get => _waitingTimes;
            set
            {
                // Equals compares references here, so assigning a new collection with the same
                // items still raises PropertyChanged.
                if (Equals(WaitingTimes, value)) { return; }
                _waitingTimes = value;
                OnPropertyChanged();
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// The override returns void, so this is async void and must catch everything itself, since
        /// no caller can await it.
        /// </summary>
        public override async void OnNavigatedTo(INavigationContext navigationContext)
        {
            try
            {
                await StartLoadingActivityIndicator();
                LoadMessagesFromCache();
                await LoadMessages();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
            finally
            {
                StopLoadingActivityIndicator();
            }
        }
        #endregion Public Methods

        #region Private Methods

        private async Task LoadMessages()
        {
            var waitingTimes = await _travelTimeManager.GetTravelTimesAsync();
            // Cached under this type's name, the same key LoadMessagesFromCache reads, so the next
            // navigation starts with this data.
            _travelTimeManager.StoreTravelTimeInCache(waitingTimes, nameof(WaitingTimesViewViewModel));
            // A null result becomes an empty list, which then turns the info box on.
            WaitingTimes = new ObservableCollection<TravelTimeModel>(waitingTimes ?? new TravelTimeModel[] { });
            ShowNoMessagesAvailableInfoBox = WaitingTimes.Count == 0;
        }

        private void LoadMessagesFromCache()
        {
            var waitingTimes = _travelTimeManager.GetTravelTimesFromCache(nameof(WaitingTimesViewViewModel));
            // A null or empty cache leaves the previous list in place rather than clearing it.
            if (waitingTimes != null && System.Linq.Enumerable.Any(waitingTimes))
            {
                WaitingTimes = new ObservableCollection<TravelTimeModel>(waitingTimes);
            }
            // If WaitingTimes is still null, ?. yields null and the comparison is false, so the
            // info box stays hidden until the fetch finishes.
            ShowNoMessagesAvailableInfoBox = WaitingTimes?.Count == 0;
        }
        #endregion Private Methods
    }
}
