// Stands in for Xamarin.Forms.Maps.MapSpan and Distance.
using System;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// A region of the map: a centre and its extent in degrees.
    /// </summary>
    public sealed class MapSpan
    {
        private const double MetersPerDegree = 111320.0;

        /// <summary>
        /// Creates the region around <paramref name="center"/> spanning the given degrees.
        /// </summary>
        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 0), 90);
            LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 0), 180);
        }

        /// <summary>Centre of the region.</summary>
        public Position Center { get; }

        /// <summary>Height of the region in degrees of latitude.</summary>
        public double LatitudeDegrees { get; }

        /// <summary>Width of the region in degrees of longitude.</summary>
        public double LongitudeDegrees { get; }

        /// <summary>Half the region's shorter side.</summary>
        public Distance Radius => new Distance(Math.Min(
            LatitudeDegrees * MetersPerDegree,
            LongitudeDegrees * MetersPerDegree * Math.Cos(Center.Latitude * Math.PI / 180)) / 2);

        /// <summary>
        /// The region around <paramref name="center"/> whose shorter half side is <paramref name="radius"/>.
        /// </summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius) =>
            new MapSpan(center,
                2 * radius.Meters / MetersPerDegree,
                2 * radius.Meters / (MetersPerDegree * Math.Cos(center.Latitude * Math.PI / 180)));

        /// <inheritdoc />
        public override bool Equals(object obj) =>
            obj is MapSpan other && Center == other.Center
            && LatitudeDegrees.Equals(other.LatitudeDegrees) && LongitudeDegrees.Equals(other.LongitudeDegrees);

        /// <inheritdoc />
        public override int GetHashCode() => HashCode.Combine(Center, LatitudeDegrees, LongitudeDegrees);

        /// <summary>Whether both are null or describe the same region.</summary>
        public static bool operator ==(MapSpan left, MapSpan right) => left?.Equals(right) ?? right is null;

        /// <summary>Whether the regions differ.</summary>
        public static bool operator !=(MapSpan left, MapSpan right) => !(left == right);
    }

    /// <summary>
    /// A length on the earth.
    /// </summary>
    public struct Distance
    {
        private const double MetersPerMile = 1609.344;

        /// <summary>
        /// Creates the distance of <paramref name="meters"/> metres.
        /// </summary>
        public Distance(double meters)
        {
            Meters = meters;
        }

        /// <summary>Length in metres.</summary>
        public double Meters { get; }

        /// <summary>The distance of <paramref name="miles"/> miles.</summary>
        public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);
    }
}
