// Stands in for Xamarin.Essentials DeviceInfo, DevicePlatform, DeviceDisplay and DisplayInfo: the headless phone takes the Android path.
using System;

namespace Xamarin.Essentials
{
    /// <summary>An operating system family.</summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name) => _name = name;

        /// <summary>Android.</summary>
        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        /// <summary>iOS.</summary>
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        /// <summary>Whether both name the same platform.</summary>
        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name, StringComparison.Ordinal);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        /// <inheritdoc />
        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        /// <summary>The platform's name, e.g. "Android".</summary>
        public override string ToString() => _name ?? string.Empty;

        /// <summary>Whether both name the same platform.</summary>
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        /// <summary>Whether they name different platforms.</summary>
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>
    /// The device and its operating system.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>The platform: Android, so the app takes its phone path.</summary>
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>The operating system version.</summary>
        public static Version Version => new Version(10, 0);

        /// <summary>The operating system version as text.</summary>
        public static string VersionString => "10";

        /// <summary>The device model.</summary>
        public static string Model => "Headless";
    }

    /// <summary>The size and density of a screen.</summary>
    public readonly struct DisplayInfo
    {
        /// <summary>Creates the display info.</summary>
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>Width in pixels.</summary>
        public double Width { get; }

        /// <summary>Height in pixels.</summary>
        public double Height { get; }

        /// <summary>Pixels per device-independent unit.</summary>
        public double Density { get; }
    }

    /// <summary>
    /// The device's screen.
    /// </summary>
    public static class DeviceDisplay
    {
        /// <summary>The main screen: 1080 x 1920 pixels at density 2.75.</summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 1920, 2.75);
    }
}
