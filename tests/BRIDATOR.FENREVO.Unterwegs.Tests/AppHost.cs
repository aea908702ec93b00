using System;
using System.IO;
using System.Linq;
using Prism.Ioc;
using System.Net;
using System.Net.Sockets;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Microsoft.AspNetCore.Builder;

namespace BRIDATOR.FENREVO.Unterwegs.Tests
{
    /// <summary>
    /// The app as the headless head starts it, on a fresh data folder, against the backend
    /// stand-in on a free loopback port.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        private static WebApplication _backend;
        private static string _backendUrl;

        /// <summary>
        /// The data folder of this start.
        /// </summary>
        public string DataDirectory { get; } = Path.Combine(Path.GetTempPath(), "unterwegs-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The started device, once <see cref="Start"/> ran.
        /// </summary>
        public HeadlessDevice Device { get; private set; }

        /// <summary>
        /// The backend's base address.
        /// </summary>
        public static string BackendUrl
        {
            get
            {
                if (_backend == null)
                {
                    var probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                    _backendUrl = $"http://127.0.0.1:{port}";
                    _backend = Backend.Program.CreateApp(new[] { "--urls", _backendUrl });
                    _backend.StartAsync().GetAwaiter().GetResult();
                }
                return _backendUrl;
            }
        }

        /// <summary>
        /// Stores a preference of the device before the start.
        /// </summary>
        public AppHost With(string key, bool value)
        {
            Environment.SetEnvironmentVariable("UNTERWEGS_DATA_DIR", DataDirectory);
            Xamarin.Essentials.Preferences.Set(key, value);
            return this;
        }

        /// <summary>
        /// Stores a text preference of the device (e.g. the app's language) before the start.
        /// </summary>
        public AppHost With(string key, string value)
        {
            Environment.SetEnvironmentVariable("UNTERWEGS_DATA_DIR", DataDirectory);
            Xamarin.Essentials.Preferences.Set(key, value);
            return this;
        }

        /// <summary>
        /// Stores a number preference of the device (e.g. its location) before the start.
        /// </summary>
        public AppHost With(string key, double value)
        {
            Environment.SetEnvironmentVariable("UNTERWEGS_DATA_DIR", DataDirectory);
            Xamarin.Essentials.Preferences.Set(key, value);
            return this;
        }

        /// <summary>
        /// A device whose onboarding is done, so the start shows the tabs, located in Vienna.
        /// </summary>
        public static AppHost Onboarded()
        {
            return new AppHost().With("OnboardingDone", true).With("device.latitude", 48.2082).With("device.longitude", 16.3738);
        }

        /// <summary>
        /// The screen once it holds the text, or the last screen after the time ran out.
        /// </summary>
        public string ShowWhen(string text, double seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            string screen;
            while (!(screen = Device.Show()).Contains(text) && DateTime.UtcNow < until)
            {
                Device.Wait(TimeSpan.FromMilliseconds(250));
            }
            return screen;
        }

        /// <summary>
        /// The view model of the page on screen.
        /// </summary>
        public object ViewModel
        {
            get
            {
                object model = null;
                HeadlessDevice.Main.InvokeAsync(() =>
                {
                    var page = Screen.VisiblePage();
                    model = (page is Xamarin.Forms.TabbedPage tabs ? tabs.CurrentPage : page)?.BindingContext;
                }).Wait();
                return model;
            }
        }

        /// <summary>
        /// Starts the app and lets its start finish.
        /// </summary>
        public AppHost Start(double seconds = 2)
        {
            Device = HeadlessDevice.Start(DataDirectory, BackendUrl);
            Device.Wait(TimeSpan.FromSeconds(seconds));
            return this;
        }

        /// <summary>
        /// Lets the start's data loading finish, so that it does not run on into the next start's
        /// data folder, then ends the device's subscriptions.
        /// </summary>
        public void Dispose()
        {
            if (Device == null)
            {
                return;
            }
            var state = Prism.Ioc.ContainerLocator.Container.Resolve<Common.Interfaces.IBootstrapper>().AppInitState;
            var flags = state.GetType().GetProperties().Where(p => p.PropertyType == typeof(bool)).ToList();
            var until = DateTime.UtcNow.AddSeconds(15);
            while (!flags.All(p => (bool)p.GetValue(state)) && DateTime.UtcNow < until)
            {
                Device.Wait(TimeSpan.FromMilliseconds(200));
            }
            Device.Stop();
        }
    }
}
