// The screen-less phone: it sets up Xamarin.Forms' platform, creates the App with the platform
// initializer and starts it, then hands the commands to the screen on the main thread.
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Headless
{
    /// <summary>
    /// One started app on the headless device.
    /// </summary>
    public sealed class HeadlessDevice
    {
        private static MainThreadQueue _main;
        private static System.Globalization.CultureInfo _deviceCulture;
        private readonly Screen _screen = new Screen();

        private HeadlessDevice()
        {
        }

        /// <summary>
        /// The started app.
        /// </summary>
        public App App { get; private set; }

        /// <summary>
        /// The main thread of the device.
        /// </summary>
        public static MainThreadQueue Main => _main;

        /// <summary>
        /// Starts the app with the data folder and the servers' address, as a phone starts it.
        /// </summary>
        public static HeadlessDevice Start(string dataDirectory, string backendUrl)
        {
            // The app's start begins here, as a phone's process starts: the launch metric counts
            // from this time of day.
            Common.CommonModule.ApplicationInitializationOffsetTimeStamp = DateTime.Now.TimeOfDay;
            Environment.SetEnvironmentVariable("UNTERWEGS_DATA_DIR", dataDirectory);
            System.IO.Directory.CreateDirectory(dataDirectory);
            if (_main == null)
            {
                // The headless phone is set to the language of the process it runs in.
                _deviceCulture = System.Globalization.CultureInfo.CurrentUICulture;
                _main = new MainThreadQueue();
                _main.Unhandled += ex => Console.Error.WriteLine($"[main] {ex}");
                Device.PlatformServices = new HeadlessPlatformServices(_main);
                Device.Info = new HeadlessDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
            }
            HeadlessPlatformInitializer.PointAtBackend(backendUrl);
            var device = new HeadlessDevice();
            MessagingCenter.Subscribe<Page, AlertArguments>(device, Page.AlertSignalName, (page, alert) => device._screen.Dialog = alert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(device, Page.ActionSheetSignalName, (page, sheet) => device._screen.Dialog = sheet);
            MessagingCenter.Subscribe<Page, PromptArguments>(device, Page.PromptSignalName, (page, prompt) => device._screen.Dialog = prompt);
            _main.InvokeAsync(() =>
            {
                // A new device speaks the device's language until the app sets its own.
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = _deviceCulture;
                Xamarin.CommunityToolkit.Helpers.LocalizationResourceManager.Current.CurrentCulture = _deviceCulture;
                device.App = new App(new HeadlessPlatformInitializer());
                device.App.SendStart();
            }).Wait();
            device.OnMain(() => true);
            return device;
        }

        /// <summary>
        /// The screen as text.
        /// </summary>
        public string Show()
        {
            string text = null;
            _main.InvokeAsync(() => text = _screen.Show()).Wait();
            return text;
        }

        /// <summary>
        /// Taps an element by index or text; false when it is not on screen.
        /// </summary>
        public bool Tap(string which) => OnMain(() => _screen.Tap(which));

        /// <summary>
        /// Types into an entry by index; false when it is not on screen.
        /// </summary>
        public bool Type(string which, string text) => OnMain(() => _screen.Type(which, text));

        /// <summary>
        /// The back button: closes the dialog, else the page goes back.
        /// </summary>
        public void Back()
        {
            OnMain(() =>
            {
                if (_screen.Dialog != null)
                {
                    _screen.Tap(_screen.Dialog is ActionSheetArguments sheet ? sheet.Cancel
                        : _screen.Dialog is PromptArguments prompt ? prompt.Cancel : ((AlertArguments)_screen.Dialog).Cancel);
                    _screen.Dialog = null;
                    return true;
                }
                return App.MainPage?.SendBackButtonPressed() ?? false;
            });
        }

        /// <summary>
        /// Lets async work run for the time, then lets the main thread finish what it was given;
        /// meanwhile the screen follows the pages as a renderer does (a page that came appears).
        /// </summary>
        public void Wait(TimeSpan time)
        {
            var until = DateTime.UtcNow + time;
            do
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(Math.Max(0, Math.Min(100, (until - DateTime.UtcNow).TotalMilliseconds))));
                OnMain(() => true);
            }
            while (DateTime.UtcNow < until);
        }

        /// <summary>
        /// Opens a notification the app was sent, as the user does from the phone's notifications.
        /// </summary>
        public void OpenNotification() => OnMain(() =>
        {
            HeadlessPlatformInitializer.OpenNotification();
            return true;
        });

        /// <summary>
        /// Ends the app's subscriptions to the device.
        /// </summary>
        public void Stop()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
        }

        private bool OnMain(Func<bool> action)
        {
            var result = false;
            _main.InvokeAsync(() => result = action()).Wait();
            _main.Drain();
            _main.InvokeAsync(_screen.Sync).Wait();
            return result;
        }

        /// <summary>
        /// A phone-sized screen.
        /// </summary>
        private sealed class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(392.7, 698.2);

            public override double ScalingFactor => 2.75;
        }
    }
}
