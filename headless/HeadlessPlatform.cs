// The platform part a phone's head would give Xamarin.Forms: the main-thread queue, timers,
// the animation ticker, sizes and colours, for a device without a screen.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.IO.IsolatedStorage;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Headless
{
    /// <summary>
    /// One thread that runs everything posted to the main thread, in order, with a synchronization
    /// context so that awaits on it come back to it.
    /// </summary>
    public sealed class MainThreadQueue : SynchronizationContext
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        /// <summary>
        /// Starts the main thread.
        /// </summary>
        public MainThreadQueue()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "Main" };
            _thread.Start();
        }

        /// <summary>
        /// Whether the caller is on the main thread.
        /// </summary>
        public bool IsMainThread => Thread.CurrentThread == _thread;

        /// <summary>
        /// Exceptions that escaped an action on the main thread.
        /// </summary>
        public event Action<Exception> Unhandled;

        /// <inheritdoc/>
        public override void Post(SendOrPostCallback d, object state) => _queue.Add(() => d(state));

        /// <inheritdoc/>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            InvokeAsync(() => d(state)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs the action on the main thread and completes when it has run.
        /// </summary>
        public Task InvokeAsync(Action action)
        {
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _queue.Add(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception ex)
                {
                    done.SetException(ex);
                }
            });
            return done.Task;
        }

        /// <summary>
        /// Completes once everything queued so far has run.
        /// </summary>
        public void Drain() => InvokeAsync(() => { }).Wait();

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Unhandled?.Invoke(ex);
                }
            }
        }
    }

    /// <summary>
    /// Xamarin.Forms' platform services for the screen-less device.
    /// </summary>
    public sealed class HeadlessPlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly MainThreadQueue _main;

        /// <summary>
        /// Services bound to the main thread.
        /// </summary>
        public HeadlessPlatformServices(MainThreadQueue main)
        {
            _main = main;
        }

        /// <inheritdoc/>
        public bool IsInvokeRequired => !_main.IsMainThread;

        /// <inheritdoc/>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        /// <inheritdoc/>
        public string RuntimePlatform => Device.Android;

        /// <inheritdoc/>
        public void BeginInvokeOnMainThread(Action action) => _main.Post(_ => action(), null);

        /// <inheritdoc/>
        public Ticker CreateTicker() => new HeadlessTicker(_main);

        /// <inheritdoc/>
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <inheritdoc/>
        public string GetHash(string input) => GetMD5Hash(input);

        /// <inheritdoc/>
        public string GetMD5Hash(string input)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        /// <inheritdoc/>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 30;
                default: return 14;
            }
        }

        /// <inheritdoc/>
        public Color GetNamedColor(string name) => Color.Default;

        /// <inheritdoc/>
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            return await Http.GetStreamAsync(uri, cancellationToken);
        }

        /// <inheritdoc/>
        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(Path.Combine(Xamarin.Essentials.FileSystem.CacheDirectory, "isolated"));

        /// <inheritdoc/>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"[device] OpenUri {uri}");

        /// <inheritdoc/>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _main.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        /// <inheritdoc/>
        public void QuitApplication() => Environment.Exit(0);

        /// <inheritdoc/>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // A text takes 8 by 20 units a character; other native views a fixed square.
            var text = view is Label label ? label.Text ?? label.FormattedText?.ToString()
                : view is Button button ? button.Text
                : view is Entry entry ? entry.Text ?? entry.Placeholder
                : null;
            var width = text != null ? Math.Min(widthConstraint, 8 * text.Length + 16) : 40;
            var lines = text != null && width > 0 ? Math.Max(1, Math.Ceiling((8 * text.Length + 16) / Math.Max(width, 1))) : 1;
            return new SizeRequest(new Size(double.IsInfinity(width) ? 40 : width, 20 * lines + 8));
        }

        /// <summary>
        /// The animation ticker: a 16 ms timer on the main thread.
        /// </summary>
        private sealed class HeadlessTicker : Ticker
        {
            private readonly MainThreadQueue _main;
            private Timer _timer;

            public HeadlessTicker(MainThreadQueue main)
            {
                _main = main;
            }

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => _main.Post(__ => SendSignals(), null), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }

    /// <summary>
    /// The app's own storage (Xamarin.Forms keeps its image cache there), in a folder of the device.
    /// </summary>
    public sealed class FolderStorage : IIsolatedStorageFile
    {
        private readonly string _root;

        /// <summary>
        /// The store in the folder.
        /// </summary>
        public FolderStorage(string root)
        {
            _root = root;
            Directory.CreateDirectory(root);
        }

        /// <inheritdoc/>
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        /// <inheritdoc/>
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        /// <inheritdoc/>
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        /// <inheritdoc/>
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        /// <inheritdoc/>
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        /// <inheritdoc/>
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));

        private string Full(string path) => Path.Combine(_root, path);
    }

    /// <summary>
    /// The system resources (named styles) a platform hands to Xamarin.Forms.
    /// </summary>
    public sealed class HeadlessSystemResources : ISystemResourcesProvider
    {
        /// <inheritdoc/>
        public IResourceDictionary GetSystemResources()
        {
            var dictionary = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey,
                Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
            {
                dictionary[key] = new Style(typeof(Label));
            }
            return dictionary;
        }
    }
}
