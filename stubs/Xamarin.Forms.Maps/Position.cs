// Stands in for Xamarin.Forms.Maps.Position.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A point on the earth in degrees; latitude is clamped to ±90, longitude to ±180.
    /// </summary>
    public struct Position : IEquatable<Position>
    {
        /// <summary>
        /// Creates the position at <paramref name="latitude"/>, <paramref name="longitude"/>.
        /// </summary>
        public Position(double latitude, double longitude)
        {
            Latitude = Math.Min(Math.Max(latitude, -90.0), 90.0);
            Longitude = Math.Min(Math.Max(longitude, -180.0), 180.0);
        }

        /// <summary>Latitude in degrees.</summary>
        public double Latitude { get; }

        /// <summary>Longitude in degrees.</summary>
        public double Longitude { get; }

        /// <summary>Whether both coordinates are equal.</summary>
        public bool Equals(Position other) => Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is Position other && Equals(other);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);

        /// <summary>Whether both coordinates are equal.</summary>
        public static bool operator ==(Position left, Position right) => left.Equals(right);

        /// <summary>Whether a coordinate differs.</summary>
        public static bool operator !=(Position left, Position right) => !left.Equals(right);
    }
}
