// The headless platform head: it does the host's part of a phone (platform services, the device's
// services, starting the App) and shows the screen as text, driven by commands on stdin.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Headless
{
    /// <summary>
    /// Starts the app as a phone does and serves the commands show, tap, type, back, notification, wait and quit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Options: --data DIR (the app's data folder), --backend URL (the servers' stand-in).
        /// </summary>
        public static int Main(string[] args)
        {
            var data = Option(args, "--data") ?? Environment.GetEnvironmentVariable("UNTERWEGS_DATA_DIR")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Unterwegs");
            var backend = Option(args, "--backend") ?? "http://127.0.0.1:5080";
            var device = HeadlessDevice.Start(data, backend);
            Console.WriteLine("Unterwegs started; commands: show, tap N|TEXT, type N TEXT, back, notification, wait SECONDS, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                {
                    continue;
                }
                switch (parts[0])
                {
                    case "show":
                        Console.Write(device.Show());
                        break;
                    case "tap" when parts.Length > 1:
                        Report(device.Tap(string.Join(' ', parts.Skip(1))), line);
                        break;
                    case "type" when parts.Length > 2:
                        Report(device.Type(parts[1], parts[2]), line);
                        break;
                    case "back":
                        device.Back();
                        break;
                    case "notification":
                        device.OpenNotification();
                        break;
                    case "wait" when parts.Length > 1 && double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds):
                        device.Wait(TimeSpan.FromSeconds(seconds));
                        break;
                    case "quit":
                        return 0;
                    default:
                        Console.WriteLine($"? {line}");
                        break;
                }
            }
            return 0;
        }

        private static void Report(bool done, string line)
        {
            if (!done)
            {
                Console.WriteLine($"? not on screen: {line}");
            }
        }

        private static string Option(string[] args, string name)
        {
            var index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : null;
        }
    }
}
