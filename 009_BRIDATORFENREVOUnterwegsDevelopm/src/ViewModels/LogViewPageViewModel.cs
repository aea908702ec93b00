/*
 * Lists the files in the "Logs" folder under the app data directory and opens the one the user
 * picks. The list shows bare file names, and _logFilePaths turns a chosen name back into its full
 * path. A non-null SelectedLogFile triggers navigation to "LogReader", passing that path as
 * "LogFilePath". The list and the map are rebuilt on every navigation to the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Essentials;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels
{
	[System.ComponentModel.Description("Log viewer page")]
    public class LogViewPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Maps the shown file name to bridator full path, because the list shows names only and the
        /// reader needs the path.
        /// </summary>
        private Dictionary<string, string> _logFilePaths;

        private string _selectedLogFile;

        public LogViewPageViewModel(ILoggerProxy log,
            INavigationServiceProxy navigationService,
            IMatomoAnalyticsDecorator matomoAnalytics,
            IEventAggregator eventAggregator,
            IAccessibilityService accessibilityService,
            IThemeService themeService)
            : base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService)
        {
            Title = "Log Files";
            IsTabBarMenuVisible = true;
            LogFiles = new ObservableCollection<string>();
        }

        public ObservableCollection<string> LogFiles
        {
            get;
            set;
        }

        public string SelectedLogFile
        {
		    set => SetProperty( ref _selectedLogFile, value, () => SelectedLogFile = value);
            get => _selectedLogFile;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Setting null still raises PropertyChanged, but OnPropertyChanged returns early on
            // null, so this does not navigate.
            SelectedLogFile = null;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                await StartActivityIndicator();

                // Without this clear, each return to the page would append the files a second
                // time.
                LogFiles.Clear();

                string logsPath = BRIDATOR.FENREVO.Unterwegs.Common.Implementations.IO.Path.Combine(FileSystem.AppDataDirectory, "Logs");
                // A new map is built each time, so files deleted since the last visit don't linger
                // in it.
                _logFilePaths = new Dictionary<string, string>();

                // If the Logs folder doesn't exist, GetFiles throws. The error is logged and the
                // list stays empty.
                Array.ForEach(System.IO.Directory.GetFiles(logsPath), f =>
                {
                    var filename = BRIDATOR.FENREVO.Unterwegs.Common.Implementations.IO.Path.GetFileName(f);
                    // Uses the indexer rather than Add, so a repeated name overwrites instead of
                    // throwing. For example, ".../Logs/app.log" is shown as "app.log" and maps
                    // back to the full path.
                    _logFilePaths[filename] = f;
                    LogFiles.Add(IO.Path.GetFileName(f));
                });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
            finally
            {
                StopActivityIndicator();
            }
        }

        public override async void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to SelectedLogFile with a non-null value goes on to navigate.
            if(propertyName != nameof(SelectedLogFile) || SelectedLogFile == null)
                return;

            try
            {

                _log.Debug("The log filename: {0} has been selected ", SelectedLogFile);

                // A name missing from _logFilePaths throws KeyNotFoundException, which is caught
                // and logged below.
                await NavigationService.NavigateAsync("LogReader", 
                    new NavigationParameters
                    {
                        {"LogFilePath",  _logFilePaths[SelectedLogFile] }
                    });
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }
    }
}
