using System;
using System.ComponentModel;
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
    /// Car pooling information page view model.
    /// </summary>
    [Description("Car pooling information page")]
    public class CarPoolingInformationPageViewModel : ViewModelBase
    {
        private DelegateCommand _openDominoOoeInBrowserCommand;
        private DelegateCommand _openNahalloUrlInBrowserCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="CarPoolingInformationPageViewModel"/> class.
        /// </summary>
        public CarPoolingInformationPageViewModel(ILoggerProxy log, INavigationServiceProxy navigationService, IMatomoAnalyticsDecorator matomoAnalytics,
                                                  IEventAggregator eventAggregator,
                                                  IThemeService themeService, Prism.Regions.IRegionManager regionManager, IAccessibilityService accessibilityService, ISettings settings = null,
                                                  IBrowserProxy browserProxy = null)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, regionManager, accessibilityService, settings, browserProxy)
        {
            // Runs before the browser commands are created; it reads only translation resources,
            // so the order matters only in that all bound properties are set before the view
            // binds.
            InitSaveFuelTextsAndCommands();

            // The browser proxy comes from the base class, since this constructor passes bridator
            // optional browserProxy argument on; if that argument is left null the command fails
            // only when it runs, not here.
            OpenDominoOoeInBrowserCommand = new DelegateCommand(async () => await _browserProxy.OpenAsync("https://www.domino-ooe.at/"));
            OpenNahalloUrlInBrowserCommand = new DelegateCommand(async () => await _browserProxy.OpenAsync("https://www.nahallo.at"));
        }

        /// <summary>
        /// Gets the nahallo video URL.
        /// </summary>
        /// <value>
        /// The nahallo video URL.
        /// </value>
        public string NahalloVideoUrl => "https://www.youtube.com/embed/vL3IbnzBwzQ";

        /// <summary>
        /// Gets or sets the open domino ooe in browser command.
        /// </summary>
        /// <value>
        /// The open domino ooe in browser command.
        /// </value>
        public DelegateCommand OpenDominoOoeInBrowserCommand
        {
            get => _openDominoOoeInBrowserCommand;
            set => SetProperty(ref _openDominoOoeInBrowserCommand, value);
        }

        /// <summary>
        /// Gets or sets the open nahallo URL in browser command.
        /// </summary>
        /// <value>
        /// The open nahallo URL in browser command.
        /// </value>
        public DelegateCommand OpenNahalloUrlInBrowserCommand
        {
            get => _openNahalloUrlInBrowserCommand;
            set => SetProperty(ref _openNahalloUrlInBrowserCommand, value);
        }

        private string _saveFuelText1;

        public string SaveFuelText1
        {
            get => _saveFuelText1;
            set => SetProperty(ref _saveFuelText1, value);
        }

        private string _saveFuelText2;
        public string SaveFuelText2
        {
            get => _saveFuelText2;
            set => SetProperty(ref _saveFuelText2, value);
        }

        private DelegateCommand _saveFuelText2Command;
        public DelegateCommand SaveFuelText2Command
        {
            get => _saveFuelText2Command;
            set => SetProperty(ref _saveFuelText2Command, value);
        }

        private string _saveFuelText3;
        public string SaveFuelText3
        {
            get => _saveFuelText3;
            set => SetProperty(ref _saveFuelText3, value);
        }

        private string _saveFuelText4;
        public string SaveFuelText4
        {
            get => _saveFuelText4;
            set => SetProperty(ref _saveFuelText4, value);
        }

        private DelegateCommand _saveFuelText4Command;
        public DelegateCommand SaveFuelText4Command
        {
            get => _saveFuelText4Command;
            set => SetProperty(ref _saveFuelText4Command, value);
        }

        private string _saveFuelText5;
        public string SaveFuelText5
        {
            get => _saveFuelText5;
            set => SetProperty(ref _saveFuelText5, value);
        }
        
        /// <summary>
        /// Splits the SaveFuelText resource around bridator {0} and {1} placeholders so the two inserted
        /// names can be shown as tappable links between plain text runs.
        /// </summary>
        private void InitSaveFuelTextsAndCommands()
        {
            var translation = TranslationHelper.GetResource(TranslationKeys.SaveFuelText);
            var dominoProjectName = TranslationHelper.GetResource(TranslationKeys.DominoProjectName);
            var mission11 = TranslationHelper.GetResource(TranslationKeys.Mission11Url);

            // A resource with both placeholders yields three parts, for example "A {0} B {1} C"
            // gives "A ", " B ", " C". A translation missing either placeholder gives fewer parts
            // and the indexing below throws.
            var translationParts = translation.Split(new[] { "{0}", "{1}" }, StringSplitOptions.None);

            // Texts 1, 3 and 5 are the plain runs; texts 2 and 4 stand where {0} and {1} were and
            // each has bridator own command.
            SaveFuelText1 = translationParts[0];
            // The Mission11Url resource is shown as the link text for {0}, while the command below
            // opens a fixed address, so changing the resource does not change the link target.
            SaveFuelText2 = mission11;
            SaveFuelText3 = translationParts[1];
            SaveFuelText4 = dominoProjectName;
            SaveFuelText5 = translationParts[2];


            // OpenBrowser is inherited; these link commands open fixed addresses independent of
            // the translated texts.
            SaveFuelText2Command = new DelegateCommand( async () => await OpenBrowser("https://mission11.at/"));
            SaveFuelText4Command =  new DelegateCommand( async () => await OpenBrowser("https://www.domino-maas.at/de/projekt-domino"));


        }
    }
}
