/*
 * Prepares the highway rules page: a command that opens whatever URL the view passes as its
 * parameter, and the drink-and-drive text cut into runs for display. The constructor builds the
 * command first and then splits the text once; nothing reloads it later.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using Prism.Events;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.RoadInformationModule.ViewModels
{
    /// <summary>
    /// Highway rules page view model.
    /// </summary>
    [Description("Highway rules page")]
    public class HighwayRulesPageViewModel : ViewModelBase
    {
        public HighwayRulesPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics, IEventAggregator eventAggregator, IThemeService themeService, IAccessibilityService accessibilityService, IBrowserProxy browser)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService)
        {
            // The browser is captured directly here rather than passed to the base constructor,
            // and the URL comes from the view's command parameter.
            this.OpenFurtherInfosCommand = new DelegateCommand<string>(async (url) => await browser.OpenAsync(url));
            this.LoadAndProcessDrinkAndDrive();
        }

        private string[] _drinkAndDrive;

        /// <summary>
        /// Gets or sets the drink and drive.
        /// </summary>
        /// <value>
        /// The drink and drive.
        /// </value>
        public string[] DrinkAndDrive
        {
            get => this._drinkAndDrive;
            set => this.SetProperty(ref this._drinkAndDrive, value);
        }

        private DelegateCommand<string> _openFurtherInfosCommand;

        /// <summary>
        /// Gets or sets the open further infos command.
        /// </summary>
        /// <value>
        /// The open further infos command.
        /// </value>
        public DelegateCommand<string> OpenFurtherInfosCommand
        {
            get => this._openFurtherInfosCommand;
            set => this.SetProperty(ref this._openFurtherInfosCommand, value);
        }

        private void LoadAndProcessDrinkAndDrive()
        {
            var drinkAndDriveText = TranslationHelper.GetResource("DrinkAndDriveText");
            // The pattern matches lazily from a "0" to the nearest per-mille sign. Because it is a
            // capture group, Regex.Split keeps each match as its own element, so "limit 0,5‰ here"
            // becomes ["limit ", "0,5‰", " here"].
            var regex = @"(0.*?‰)";

			// Matching that runs past 500 ms raises RegexMatchTimeoutException.
			this.DrinkAndDrive = Regex.Split(drinkAndDriveText, regex, RegexOptions.None, TimeSpan.FromMilliseconds(500));
        }
    }
}
