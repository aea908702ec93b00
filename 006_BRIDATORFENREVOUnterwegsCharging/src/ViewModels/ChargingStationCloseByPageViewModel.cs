/*
 * Shows the charging stations near the device's current position. When navigation arrives with
 * "DataInitialized" set to true, it gets the location. If no valid location is found, it raises
 * the no-location info box. Otherwise it first shows any stations cached under this view model's
 * key, then fetches stations within the search radius, filters them with the optional QueryBuilder
 * from the navigation parameters, writes the result back to the same cache key and replaces the
 * list. Bound properties are set on the main thread through Xamarin.Forms.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.LocationService;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Regions.Navigation;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.ViewModels
{
	public class ChargingStationCloseByPageViewModel : RegionModelBase
	{
		/// <summary>
		/// 20000 metres, i.e. a 20 km radius passed to GetClosestEChargingStationsAsync.
		/// </summary>
		private const int ChargingStationSearchRadiusInMeter = 20000;
		private readonly IEChargingStationManager _chargingStationManager;
		private readonly ILocationService _locationService;
		private readonly IPerformanceManager _performanceManager;
		private readonly ISearchEngine<EChargingStationModel> _searchEngine;
		/// <summary>
		/// Reassigned on every navigation; null means fetched stations are shown unfiltered.
		/// </summary>
		private QueryBuilder<EChargingStationModel> _queryBuilder;
		private ObservableCollection<EChargingStationModel> _chargingStations;
		private bool _hasNoChargingStationsNearby;
		private DelegateCommand<EChargingStationModel> _openDetailsCommand;
		private bool _showNoLocationInfoBox;
		public ChargingStationCloseByPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, ISettings settings, ILocationService locationService, IEChargingStationManager chargingStationManager, IPerformanceManager performanceManager, ISearchEngine<EChargingStationModel> searchEngine) : base(log, navigationService, matomoAnalytics, eventAggregator, settings, null, null)
		{
			_locationService = locationService;
			_chargingStationManager = chargingStationManager;
			_performanceManager = performanceManager;
			_searchEngine = searchEngine;
			ShowNoLocationInfoBox = false;
			// Passes the chosen station and the whole current ChargingStations collection to the
			// details page as "PointOfInterest" and "PointOfInterestNavigatorList".
			OpenDetailsCommand = new DelegateCommand<EChargingStationModel>(async model => await NavigationService.NavigateAsync("ChargingStationDetailsPage", new Prism.Navigation.NavigationParameters {
				{
					"PointOfInterest",
					model
				},
				{
					"PointOfInterestNavigatorList",
					ChargingStations
				}
			}));
		}

		public ObservableCollection<EChargingStationModel> ChargingStations
		{
			set
			{
				// ObservableCollection does not override Equals, so this is a reference check.
				// Assigning a new collection always raises the change, while re-assigning the same
				// instance does not.
				if (object.Equals(ChargingStations, value))
				{
					return;
				}
				_chargingStations = value;
				OnPropertyChanged("ChargingStations");
			}
			get
			{
				return _chargingStations;
			}
		}
		public bool HasNoChargingStationsNearby
		{
			get
			{
				return _hasNoChargingStationsNearby;
			}
			set
			{
				if (_hasNoChargingStationsNearby == value)
				{
					return;
				}
				_hasNoChargingStationsNearby = value;
				OnPropertyChanged("HasNoChargingStationsNearby");
			}
		}
		public DelegateCommand<EChargingStationModel> OpenDetailsCommand
		{
			get
			{
				return _openDetailsCommand;
			}
			set
			{
				if (object.Equals(OpenDetailsCommand, value))
				{
					return;
				}
				_openDetailsCommand = value;
				OnPropertyChanged("OpenDetailsCommand");
			}
		}
		public bool ShowNoLocationInfoBox
		{
			get
			{
				return _showNoLocationInfoBox;
			}
			set
			{
				if (_showNoLocationInfoBox == value)
				{
					return;
				}
				_showNoLocationInfoBox = value;
				OnPropertyChanged("ShowNoLocationInfoBox");
			}
		}

		/// <summary>
		/// Because this is async void, every exception is caught and logged here. The finally block
		/// stops the activity indicator on every path, including those where it was never started.
		/// </summary>
		public override async void OnNavigatedTo(INavigationContext navigationContext)
		{
			try
			{
				base.OnNavigatedTo(navigationContext);
				_queryBuilder = navigationContext?.Parameters?.GetValue<QueryBuilder<EChargingStationModel>>("QueryBuilder");
				// Nullable because navigationContext or its Parameters may be null; only an
				// explicit true proceeds to loading.
				bool? flag = navigationContext?.Parameters?.GetValue<bool>("DataInitialized");
				if (flag == true)
				{
					// Run on the thread pool so the location lookup does not block the UI thread.
					LocationServiceResult location = await Task.Run(async () => await _locationService.GetCurrentLocationAsync(true, false));
					if (location == null || !location.IsValid)
					{
						ShowNoLocationInfoBox = true;
					}
					else
					{
						_performanceManager.Start(PerformanceMetric.ChargingStationsCloseByPageLoading_OD);
						await StartLoadingActivityIndicator();
						// Awaited before the fresh fetch so the cached list appears first and is
						// then replaced by up-to-date results.
						await Task.Run(InitializeCloseByChargingStationsFromCache);
						await Task.Run(() => InitializeCloseByChargingStationsAsync(location));
					}
					_performanceManager.Stop(PerformanceMetric.ChargingStationsCloseByPageLoading_OD);
				}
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

		private async Task InitializeCloseByChargingStationsAsync(LocationServiceResult location)
		{
			try
			{
				// Clears the info box in case an earlier visit had no location.
				await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => ShowNoLocationInfoBox = false);
				IEnumerable<EChargingStationModel> chargingStations = await _chargingStationManager.GetClosestEChargingStationsAsync(location.Location, ChargingStationSearchRadiusInMeter);
				// On a null or empty result it returns early, so any list already shown from cache
				// stays visible and the cache is not overwritten.
				if (chargingStations.IsEmptyOrNull())
				{
					await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => HasNoChargingStationsNearby = true);
					return;
				}
				IEnumerable<EChargingStationModel> filteredChargers = (_queryBuilder == null) ? chargingStations : _searchEngine.Execute(_queryBuilder, chargingStations);
				// Stores the filtered list under the same key read in
				// InitializeCloseByChargingStationsFromCache, so the next visit initially shows
				// this filtered set.
				_chargingStationManager.StoreEChargingStationInCache(filteredChargers, "ChargingStationCloseByPageViewModel");
				await Xamarin.Forms.Device.InvokeOnMainThreadAsync(delegate
				{
					ChargingStations = new ObservableCollection<EChargingStationModel>(filteredChargers);
					// The filter can remove every station. For example, 5 fetched stations and 0
					// matches give an empty list with HasNoChargingStationsNearby set to true.
					HasNoChargingStationsNearby = !filteredChargers.Any();
				});
			}
			catch (Exception ex)
			{
				_log.Error(ex.Message, ex);
			}
		}

		private async Task InitializeCloseByChargingStationsFromCache()
		{
			try
			{
				IEnumerable<EChargingStationModel> stations = await _chargingStationManager.GetEChargingStationsFromCacheAsync("ChargingStationCloseByPageViewModel");
				// A null or empty cache leaves the current list untouched.
				if (stations?.Any() == true)
				{
					await Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => ChargingStations = new ObservableCollection<EChargingStationModel>(stations));
				}
			}
			catch (Exception ex)
			{
				_log.Error(ex.Message, ex);
			}
		}
	}
}
