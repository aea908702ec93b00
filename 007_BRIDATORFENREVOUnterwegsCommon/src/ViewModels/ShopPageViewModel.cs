/*
 * View model for the shop tab. On each appearance it reads a localized shop link into DiviShopUrl
 * for the view to bind to. When its IActiveAware flag changes, it prepares the page and raises
 * IsActiveChanged. When it becomes active, it also tracks the tab under "Shop".
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.ViewModels
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
    using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
    using System;

    using Prism;
    using Prism.Events;
    using Prism.Navigation;

    using Xamarin.CommunityToolkit.Helpers;

    public class ShopPageViewModel : ViewModelBase, IActiveAware
    {
        private readonly LocalizationResourceManager _localizationResourceManager;

        private string diviShopUrl;

        private bool isActive;

        /// <summary>
        /// Only the common services are passed to the base constructor, with no browser proxy or
        /// dialog service.
        /// </summary>
        public ShopPageViewModel(
            ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IThemeService themeService,
            IAccessibilityService accessibilityService,
            ISettings settings,
            LocalizationResourceManager localizationResourceManager)
                : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService, settings)
        {
            this._localizationResourceManager = localizationResourceManager;
        }

        public event EventHandler IsActiveChanged;

        public string DiviShopUrl
        {
            get => this.diviShopUrl;
            set
            {
                // Ordinal comparison suppresses the notification when OnAppearing stores the same
                // link text again.
                if (string.Equals(this.diviShopUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.diviShopUrl = value;
                this.OnPropertyChanged();
            }
        }

        public bool IsActive
        {
            get => this.isActive;
            set
            {
                if (this.isActive == value)
                {
                    return;
                }

                this.isActive = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// The link is read again on every appearance, so a culture change is reflected the next
        /// time the tab is shown.
        /// </summary>
        public override void OnAppearing() => this.DiviShopUrl = this._localizationResourceManager.GetValue(TranslationKeys.FenrevoWebshopLink);

        public override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // IsActive is the only property that triggers extra work. PreparePage and the event
            // run on both activation and deactivation, but tracking runs only when the tab becomes
            // active.
            if (propertyName == "IsActive")
            {
                this.PreparePage();
                this.IsActiveChanged?.Invoke(this, EventArgs.Empty);
                if (this.IsActive)
                {
                    this.TrackTabAppearing("Shop");
                }
            }
        }
    }
}
