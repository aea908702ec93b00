using System;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.Helpers;
using System.ComponentModel;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.WebCamModule.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Performance;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Events;
using Prism.Regions;
using Prism.Regions.Navigation;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
	/// <summary>
	/// Defines the <see cref="WebCamStreetSelectionPageViewModel" />.
	/// </summary>
	[Description("Webcams street page")]
	public class WebCamStreetSelectionPageViewModel : StreetSelectionPageViewModel<WebCamModel>
	{
		/// <summary>
		/// Defines the _performanceManager
		/// </summary>
		private readonly IPerformanceManager
			_performanceManager;

		/// <summary>
		/// Holds the load state under the "WebcamStreets" key, which LoadItemsAsync uses to decide
		/// whether to fetch again.
		/// </summary>
		private readonly IApplicationStateManager _applicationStateManager;

		private readonly IUserInfoService _userInfoService;

		private readonly IWebCamManager _webCamManager;

		/// <summary>
		/// Defines the _webCamModels
		/// </summary>
		private IEnumerable<WebCamModel> _webCamModels;

		public WebCamStreetSelectionPageViewModel(
			ILoggerProxy log,
			INavigationServiceProxy navigationService,
			IBootstrapper bootstrapper,
			IMatomoAnalyticsDecorator matomoAnalytics,
			IEventAggregator eventAggregator,
			LocalizationResourceManager localizationResourceManager,
			ISettings settings,
			IUserInfoService userInfoService,
			IWebCamManager webCamManager,
			IPerformanceManager performanceManager,
			IRoadsManager roadsManager,
			IApplicationStateManager applicationStateManager)
			: base(
				log,
				bootstrapper,
				navigationService,
				matomoAnalytics,
				eventAggregator,
				localizationResourceManager,
				settings,
				roadsManager,
				performanceManager)
		{
			_webCamManager = webCamManager;
			_performanceManager = performanceManager;
			_userInfoService = userInfoService;
			_applicationStateManager = applicationStateManager;
		}
		private bool _isUserLoggedIntoCivi;

		public bool IsUserLoggedIntoCivi
		{
			get => _isUserLoggedIntoCivi;
			set
			{
				if (_isUserLoggedIntoCivi == value)
				{
					return;
				}

				_isUserLoggedIntoCivi = value;
				OnPropertyChanged(nameof(IsUserLoggedIntoCivi));
			}
		}

		#region Methods

		/// <summary>
		/// The GetCountry.
		/// </summary>
		/// <returns>The <see cref="Func{WebCamModel, string}"/>.</returns>
		public override Func<WebCamModel, string> GetCountry()
		{
			return x => x.Road.CountryCode;
		}

		/// <summary>
		/// The GetRoad.
		/// </summary>
		/// <returns>The <see cref="Func{WebCamModel, RoadModel}"/>.</returns>
		public override Func<WebCamModel, RoadModel> GetRoad()
		{
			return x => x.Road;
		}

		/// <summary>
		/// The HasData.
		/// </summary>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool HasData()
		{
			// This is false before the first load and also when the cache returned no webcams. In
			// both cases the next load fetches again.
			return _webCamModels?.Any() == true;
		}

		/// <summary>
		/// The IsRequiredDataInitialized.
		/// </summary>
		/// <returns>The <see cref="bool"/>.</returns>
		public override bool IsRequiredDataInitialized()
		{
			return _bootstrapper.AppInitState.WebCamsInitialized;
		}

		/// <summary>
		/// The LoadItemsAsync.
		/// </summary>
		/// <returns>The <see cref="Task{IEnumerable{WebCamModel}}"/>.</returns>
		public override async Task<IEnumerable<WebCamModel>> LoadItemsAsync()
		{
			// Webcams are fetched when nothing is loaded yet or the state reports RefreshRequired.
			// Otherwise the previously ordered sequence is returned as it is.
			ApplicationMachineState appState = _applicationStateManager.GetState("WebcamStreets");
			if (!HasData() || appState == ApplicationMachineState.RefreshRequired)
			{
				List<WebCamModel> webCams = new List<WebCamModel>(
					await _webCamManager.GetAllWebCamsFromCacheAsync());

				// Picking default HeaderTxt and assinging it to the HeaderText
				foreach (WebCamModel webCam in webCams)
				{
					if (webCam is not null)
					{
						// Null entries are skipped here and left out of the sorted sequence below.
						webCam.HeaderText = webCam.Text;
					}
				}

				// OrderBy is deferred, so the sort by kilometre runs again each time the sequence
				// is enumerated. It works on the copied list, not on the cache result.
				_webCamModels = webCams.Where(x => x is not null).OrderBy(x => x.Kilometers);
				// Marks the street data as loaded, so later calls reuse _webCamModels until the
				// state becomes RefreshRequired again.
				_applicationStateManager.Fire(ApplicationStateTrigger.WebCamerasStreetListRefreshed);
			}

			return _webCamModels;
		}

		/// <summary>
		/// The OnNavigatedTo.
		/// </summary>
		/// <param name="navigationContext">The navigationContext<see cref="INavigationContext"/>.</param>
		public override void OnNavigatedTo(INavigationContext navigationContext)
		{
			try
			{
				// The timing wraps base.OnNavigatedTo. When an exception is thrown inside the try,
				// Stop is skipped for this navigation.
				_performanceManager.Start(PerformanceMetric.WebCamsStreetSelectionPageLoading_DD);
				// Refreshed on every navigation, so a login change shows the next time the page is
				// opened.
				IsUserLoggedIntoCivi = _userInfoService.IsLoggedToCivi;
				_applicationStateManager.GetState("WebcamStreets");
				base.OnNavigatedTo(navigationContext);
				_performanceManager.Stop(PerformanceMetric.WebCamsStreetSelectionPageLoading_DD);
			}
			catch (Exception e)
			{
				_log.Error(e.Message, e);
			}
		}

		#endregion
	}
}
