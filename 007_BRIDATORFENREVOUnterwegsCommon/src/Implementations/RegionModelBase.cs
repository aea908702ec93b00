using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Events;
using Prism.Regions.Navigation;
using Prism.Services;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// Base for the view models of region views (blocks inside a page).
    /// </summary>
    public abstract class RegionModelBase : CommonModelBase, IRegionAware
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegionModelBase"/> class.
        /// </summary>
        protected RegionModelBase(ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            ISettings settings = default,
            IBrowserProxy browserProxy = default,
            IPageDialogService pageDialogService = default)
            : base(log, navigationService, matomoAnalytics, eventAggregator, settings, browserProxy, pageDialogService)
        {
        }

        /// <summary>
        /// Called each time the view is shown in its region.
        /// </summary>
        public virtual void OnNavigatedTo(INavigationContext navigationContext)
        {
        }

        /// <summary>
        /// A region view has no snack bar of its own: the message goes to the page that shows it.
        /// </summary>
        protected override void HandleSnackBarMessage(string message = null, string commandText = null, Action action = null, bool showSnackBar = true)
        {
            _eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(new SnackBarMessageEventParams(message, commandText, action, showSnackBar));
        }
    }
}
