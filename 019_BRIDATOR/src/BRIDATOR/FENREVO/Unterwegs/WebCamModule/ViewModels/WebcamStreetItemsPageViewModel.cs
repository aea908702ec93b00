using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using Prism.Commands;
using Prism.Events;
using Xamarin.CommunityToolkit.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Services;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.ViewModels
{
	/// <summary>
	/// Defines the <see cref="WebcamStreetItemsPageViewModel" />.
	/// </summary>
	public class WebcamStreetItemsPageViewModel : StreetItemsPageViewModel<WebCamModel>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="WebcamStreetItemsPageViewModel"/> class.
		/// </summary>
		/// <param name="log">The log<see cref="ILoggerProxy"/>.</param>
		/// <param name="navigationService">The navigationService<see cref="INavigationServiceProxy"/>.</param>
		/// <param name="matomoAnalytics">The matomoAnalytics<see cref="IMatomoAnalyticsDecorator"/>.</param>
		/// <param name="eventAggregator">The eventAggregator<see cref="IEventAggregator"/>.</param>
		/// <param name="themeService">The themeService<see cref="IThemeService"/>.</param>
		/// <param name="accessibilityService">The accessibilityService<see cref="IAccessibilityService"/>.</param>
		/// <param name="settings">The settings<see cref="ISettings"/>.</param>
		/// <param name="browserProxy">The browserProxy<see cref="IBrowserProxy"/>.</param>
		/// <param name="pageDialogService">The pageDialogService<see cref="IPageDialogService"/>.</param>
		/// <param name="junctionsManager">The junctionsManager<see cref="IJunctionsManager"/>.</param>
		/// <param name="performanceManager">The performanceManager<see cref="IPerformanceManager"/>.</param>
		/// <param name="userInfoService">The userInfoService<see cref="IUserInfoService"/>.</param>
		/// <param name="webCamManager">The webCamManager<see cref="IWebCamManager"/>.</param>
		public WebcamStreetItemsPageViewModel(
			ILoggerProxy log,
			INavigationServiceProxy navigationService,
			IMatomoAnalyticsDecorator matomoAnalytics,
			IEventAggregator eventAggregator,
			IThemeService themeService,
			IAccessibilityService accessibilityService,
			ISettings settings,
			IBrowserProxy browserProxy,
			IPageDialogService pageDialogService,
			IJunctionsManager junctionsManager,
			IPerformanceManager performanceManager,
			IUserInfoService userInfoService,
			IWebCamManager webCamManager
			)
			: base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService, junctionsManager, performanceManager)
		{
			// Tiles are the initial layout, so the two button flags below start in the matching
			// state: only the button for switching to the list is visible.
			ShowWebcamsAsList = false;
			// Read once when the view model is created. The value is not refreshed while this view
			// model lives.
			IsUserLoggedIntoCivi = userInfoService.IsLoggedToCivi;

			IsTilesViewButtonVisible = false;
			IsListViewButtonVisible = true;

			// Each layout command sets the layout and swaps both button flags together, so exactly
			// one of the two buttons is visible at a time.
			ListViewCommand = new DelegateCommand(() =>
			{
				try
				{
					ShowWebcamsAsList = true;
					IsListViewButtonVisible = false;
					IsTilesViewButtonVisible = true;
				}
				catch (Exception e)
				{
					_log.Error(e.Message, e);
				}
			});
			TilesViewCommand = new DelegateCommand(() =>
			{
				try
				{
					ShowWebcamsAsList = false;
					IsTilesViewButtonVisible = false;
					IsListViewButtonVisible = true;
				}
				catch (Exception e)
				{
					_log.Error(e.Message, e);
				}
			});

			// The favourite update runs on a background task, so the command returns before the
			// change is stored. The snackbar text comes from the tracking helper and uses
			// IsFavorite as it stands after the update.
			ChangeFavoriteCommand = new DelegateCommand<WebCamModel>((model) =>
			{
				Task.Run(async () =>
				{
					await webCamManager.UpdateFavoriteWebCamAsync(model);
					string msg = MatomoTrackingHelper.TrackFavoriteWebcam(_matomoAnalytics, model.IsFavorite);
					_eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(msg, null, null, true));
				});
			});
		}
		#endregion

		/// <summary>
		/// The parameter is the webcam whose favourite state is switched.
		/// </summary>
		public DelegateCommand<WebCamModel> ChangeFavoriteCommand { get; }

		/// <summary>
		/// Defines the _showWebcamsAsList.
		/// </summary>
		private bool _showWebcamsAsList;

		/// <summary>
		/// Gets or sets a value indicating whether ShowWebcamsAsList.
		/// </summary>
		public bool ShowWebcamsAsList
		{
			get => _showWebcamsAsList;
			set
			{
				// Equal values return early so PropertyChanged is not raised and the bound layout
				// is not rebuilt.
				if (_showWebcamsAsList == value)
				{
					return;
				}

				_showWebcamsAsList = value;
				OnPropertyChanged(nameof(ShowWebcamsAsList));
			}
		}

		/// <summary>
		/// Defines the _isUserLoggedIntoCivi.
		/// </summary>
		private bool _isUserLoggedIntoCivi;

		/// <summary>
		/// Gets or sets a value indicating whether IsUserLoggedIntoCivi.
		/// </summary>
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
	}
}
