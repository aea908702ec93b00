/*
 * Shows the full text of one log file whose path arrives as the "LogFilePath" navigation
 * parameter, and shares that text through the system share sheet. The title shows the file name
 * once a usable path is given.
 */
using System;
using System.IO;
using System.Windows.Input;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using Prism.Commands;
using Prism.Common;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Essentials.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.ViewModels
{
	[System.ComponentModel.Description("Log reader page")]
	public class LogReaderPageViewModel : ViewModelBase
	{
		private readonly IShare _share;

		private string _logText;

		private ICommand _shareCommand;

		public LogReaderPageViewModel(ILoggerProxy log, 
			INavigationServiceProxy navigationService,
			IMatomoAnalyticsDecorator matomoAnalytics,
			IEventAggregator eventAggregator,
			IThemeService themeService,
			IAccessibilityService accessibilityService,
			IShare share)
			: base(log, navigationService, matomoAnalytics, eventAggregator, themeService, accessibilityService)
		{
			Title = "Log File";
			IsTabBarMenuVisible = true;
			_share = share;
			ShareCommand = new DelegateCommand(Share);
		}

		public string LogText
		{
		    get => _logText; 
		    set => SetProperty(ref _logText, value);
		}

		public ICommand ShareCommand
		{
		    get => _shareCommand; 
		    set => SetProperty(ref _shareCommand, value);
		}

		/// <summary>
		/// This is async void, so nothing can await it. Every error, including a missing or
		/// unreadable file, is caught and logged here, and the finally block always stops the
		/// indicator.
		/// </summary>
		public override async void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			try
			{
				await StartActivityIndicator();

				if (parameters.TryGetValue("LogFilePath", out string logFilePath))
				{
					// A missing, empty or blank path leaves the title and text as they were.
					if (!string.IsNullOrWhiteSpace(logFilePath))
					{
						Title = $"Log File: {IO.Path.GetFileName(logFilePath)}";

						// Cleared before reading, so the previous file's text isn't shown while
						// this one loads or if the read throws.
						LogText = string.Empty;
					    _log.Debug("The content of log file is being presented: {0}", logFilePath);

						using (StreamReader reader = new StreamReader(logFilePath))
						{
							LogText = await reader.ReadToEndAsync();
						}
					}
				}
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

		/// <summary>
		/// Shares whatever LogText holds at the moment of the tap; share failures are only logged.
		/// </summary>
		private async void Share()
		{
			try
			{
				await _share.RequestAsync(new Xamarin.Essentials.ShareTextRequest { Text = LogText });
			}
			catch (Exception e)
			{
				_log.Error(e.Message, e);
			}
		}
	}
}
