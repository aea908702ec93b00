/*
 * Holds the data for a map test page: a tile URL template read from the global settings, and a map
 * position. The position's latitude and longitude are also exposed as separate read-only
 * properties.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Events;
using Prism.Services;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels
{
    public class MapPocPageViewModel : ViewModelBase
    {
        private string _telraraTileUrlTemplate;

        private Position _location;

        public MapPocPageViewModel(ILoggerProxy log, 
            INavigationServiceProxy navigationService, 
            IMatomoAnalyticsDecorator matomoAnalytics, 
            IEventAggregator eventAggregator, 
            IThemeService themeService, 
            IAccessibilityService accessibilityService, 
            ISettings settings,
            IBrowserProxy browserProxy,
            IPageDialogService pageDialogService
        )
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings, browserProxy, pageDialogService)
        {
            TelraraTileUrlTemplate = settings.Global().TelraraTileUrlTemplate;
            // A fixed starting position, given with latitude first and longitude second.
            Location = new Position(48.2176449273664, 16.409931338522128);
        }

		public string TelraraTileUrlTemplate
		{
		    get => _telraraTileUrlTemplate; 
		    set => SetProperty( ref _telraraTileUrlTemplate, value);
		}
        public Position Location
        {
            get => _location;
            set
            {
                // An unchanged position returns early, so it raises no notifications.
                if (_location == value)
                    return;
                _location = value;
                // LocationLatitude and LocationLongitude have no setters of their own. This setter
                // must announce them, or bindings to them would keep stale values.
                OnPropertyChanged(nameof(LocationLatitude));
                OnPropertyChanged(nameof(LocationLongitude));
                OnPropertyChanged(nameof(Location));
            }
        }

        /// <summary>
        /// Derived from Location on every read, which is why it's refreshed only through the
        /// Location setter.
        /// </summary>
        public double LocationLatitude => Location.Latitude;

        public double LocationLongitude => Location.Longitude;
    }
}
