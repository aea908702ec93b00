using System;
using System.Linq;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// Represents an icon to show at certain zoom levels. This class contains a list of different zoom
    /// levels and the corresponding icon to show if the users zooms to that point.
    /// </summary>
    public class MapPinInformation
    {
        /// <summary>
        /// Creates a new instance of the <see cref="MapPinInformation"/> class.
        /// </summary>
        public MapPinInformation(int priority, Tuple<double, byte[]>[] mapIconRangeDefinitions)
        {
            Priority = priority;
            // Each range value is wrapped so it can be changed later while the icon stays paired
            // with it. The source array must not be null, because Select would throw. An empty
            // array gives an empty result, and GetIcon then returns null.
            MapIconRangeDefinitions = mapIconRangeDefinitions.Select(tuple => new Tuple<ObservableValueWrapper<double>, byte[]>(
                new ObservableValueWrapper<double>
                {
                    Value = tuple.Item1
                }, 
                tuple.Item2)).ToArray();
        }

        /// <summary>
        /// An integer representing the priority of a <see cref="MapPinInformation"/>.
        /// </summary>
        public int Priority { get; }

        /// <summary>
        /// Array containing Tuples of range and icon information. The first element of a tuple is the range (i.e. radius of
        /// the visible area of the map) the second element of a tuple is the icon which should be shown if a given range is shown.
        /// <para/>
        /// <para>
        /// Example: At a radius between 250000m and 10000m the icon at Item3 will be shown. At a radius between 10000m and 5000m
        /// the icon at Item2 will be shown. At a radius between 5000m and 0m the icon at Item1 will be shown.
        /// </para>
        /// </summary>
        public Tuple<ObservableValueWrapper<double>, byte[]>[] MapIconRangeDefinitions { get; private set; }

        /// <summary>
        /// Returns the icon for a given radius of the map that is visible.
        /// </summary>
        /// <returns>An icon if an icon is specified for the given <paramref name="mapRadiusInMeter"/> or <code>null</code>.</returns>
        public byte[] GetIcon(double mapRadiusInMeter)
        {
            if(MapIconRangeDefinitions?.Length > 0)
            {
                foreach (var mapIconRangeDefinition in MapIconRangeDefinitions)
                {
                    // The first entry whose range is at least the radius wins, so entries must be
                    // in ascending order of range. For example, with ranges 5000, 10000 and
                    // 250000, a radius of 7000 picks the 10000 icon.
                    if(mapRadiusInMeter <= mapIconRangeDefinition.Item1.Value)
                    {
                        return mapIconRangeDefinition.Item2;
                    }
                }
            }

            // This is reached when there are no definitions or when the radius is larger than
            // every range.
            return null;
        }
    }
}
