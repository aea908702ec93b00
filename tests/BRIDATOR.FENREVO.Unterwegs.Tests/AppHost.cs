using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Prism.Ioc;
using System.Net;
using System.Net.Sockets;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Headless;
using Microsoft.AspNetCore.Builder;
using Xamarin.CommunityToolkit.Helpers;
using Xunit;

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
        private CultureInfo _culture;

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
        /// A device whose onboarding is done, in Vienna, with the app set to English.
        /// </summary>
        public static AppHost English()
        {
            return Onboarded().With("ApplicationLanguage", "en");
        }

        /// <summary>
        /// The app's texts are shared by all starts in the process: the culture they have now is
        /// handed back once this start ends, so that the language it chooses is not left to the next.
        /// </summary>
        public AppHost HandBackTexts()
        {
            _culture = LocalizationResourceManager.Current.CurrentCulture;
            return this;
        }

        /// <summary>
        /// The screen once it holds the text, or the last screen after the time ran out.
        /// </summary>
        public string ShowWhen(string text, double seconds = 10)
        {
            return ShowWhen(screen => screen.Contains(text), seconds);
        }

        /// <summary>
        /// The screen once it no longer holds the text, or the last screen after the time ran out.
        /// </summary>
        public string ShowWhenGone(string text, double seconds = 10)
        {
            return ShowWhen(screen => !screen.Contains(text), seconds);
        }

        /// <summary>
        /// The screen once the condition holds, or the last screen after the time ran out.
        /// </summary>
        public string ShowWhen(Func<string, bool> condition, double seconds = 10)
        {
            string screen = null;
            Until(() => condition(screen = Device.Show()), seconds);
            return screen;
        }

        /// <summary>
        /// Lets the app run until the condition holds, for at most the given time; whether it came
        /// to hold.
        /// </summary>
        public bool Until(Func<bool> condition, double seconds = 10)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow >= until)
                {
                    return false;
                }
                Device.Wait(TimeSpan.FromMilliseconds(250));
            }
            return true;
        }

        /// <summary>
        /// What the device printed (browser, dialer, share, launcher) while the action ran, and
        /// afterwards until <paramref name="waitFor"/> is among it (at most ten seconds).
        /// </summary>
        public string Printed(Action action, string waitFor = null)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                action();
                Until(() => waitFor == null || output.ToString().Contains(waitFor));
                return output.ToString();
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// What the device was asked to do (browser, dialer, share) when the element was tapped.
        /// </summary>
        public string PrintedOnTap(string tap)
        {
            return Printed(() =>
            {
                Assert.True(Device.Tap(tap), tap + " is not on screen");
                Device.Wait(TimeSpan.FromSeconds(1));
            }, "[device] ");
        }

        /// <summary>
        /// Opens the map page as the close-by block and the details pages do.
        /// </summary>
        public void OpenMap()
        {
            HeadlessDevice.Main.InvokeAsync(() => ContainerLocator.Container.Resolve<Common.Interfaces.Proxy.INavigationServiceProxy>().NavigateAsync("Map")).Wait();
            ShowWhen("[MapPage]");
        }

        /// <summary>
        /// On a map page with a filter, selects exactly the filter items with these keys, confirms,
        /// and waits until the map is handed its pins again.
        /// </summary>
        public void ConfirmFilter(object model, params string[] keys)
        {
            dynamic map = model;
            HeadlessDevice.Main.InvokeAsync(() =>
            {
                foreach (FilterItemModel item in map.FilterItems)
                {
                    item.IsSelected = keys.Contains(item.TranslationKey);
                }
                map.PinsSource = null;
                ((System.Windows.Input.ICommand)map.ConfirmFilterCommand).Execute(null);
            }).Wait();
            Until(() => map.PinsSource != null, 5);
        }

        /// <summary>
        /// The element and all elements below it, each before its children.
        /// </summary>
        public static IEnumerable<Xamarin.Forms.Element> Descendants(Xamarin.Forms.Element element)
        {
            return new[] { element }.Concat(((Xamarin.Forms.IElementController)element).LogicalChildren.SelectMany(Descendants));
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
        /// data folder, then ends the device's subscriptions and, after <see cref="HandBackTexts"/>,
        /// hands the texts back.
        /// </summary>
        public void Dispose()
        {
            if (Device == null)
            {
                return;
            }
            var state = Prism.Ioc.ContainerLocator.Container.Resolve<Common.Interfaces.IBootstrapper>().AppInitState;
            var flags = state.GetType().GetProperties().Where(p => p.PropertyType == typeof(bool)).ToList();
            Until(() => flags.All(p => (bool)p.GetValue(state)), 15);
            Device.Stop();
            if (_culture != null)
            {
                LocalizationResourceManager.Current.CurrentCulture = _culture;
            }
        }
    }
}
