/*
 * Maps a backend trip into a TripModel. Durations are parsed from text and leg lengths are summed.
 * Event, toll and section collections are projected lazily. Route coordinates come from the legs,
 * falling back to the trip's original route coordinates when the legs yield none.
 */
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class TripExtensions
    {
        public static async Task<TripModel> ConvertAsync(this RodisTrip trip)
        {
            if (trip == null)
            {
                return null;
            }
            // A missing length counts as 0, so legs of 1200, null and 800 m give 2000. With no
            // legs the sum is null and becomes 0 below.
            var totalLengthForAllLegs = trip.Legs?.Sum(t => t.LengthInMeters ?? 0);
            // Absent delay or travel time becomes zero, while present text goes through
            // TimeSpan.Parse, which throws on unparseable input. The traffic messages, toll
            // stations and road sections stay deferred queries, rerun on each enumeration. Road
            // sections whose conversion returns null are dropped. NumberOfEvents counts only the
            // first Car leg.
            var tripModel = new TripModel
            {
                ExpectedDelay = trip.ExpectedDelay == null ? TimeSpan.Zero : TimeSpan.Parse(trip.ExpectedDelay),
                TravelTime = trip.TravelTime == null ? TimeSpan.Zero : TimeSpan.Parse(trip.TravelTime),
                NumberOfEvents = trip.Legs?.FirstOrDefault(l => l.TravelType == TravelType.Car)?.Events.Count ?? 0,
                OriginalRouteGipLinkIds = await CollectionHelper.ToListInBackgroundAsync(trip.OriginalRouteGipLinkIds?.Distinct()),
                TotalLengthInMeters = totalLengthForAllLegs ?? 0,
                TrafficMessages = trip.Legs?.SelectMany(leg => leg.Events).Select(tripEvent => tripEvent.Convert()),
                IsTollRequired = trip.IsTollRequired,
                TollStations = trip.TollStations?.Select(tolStation => tolStation.Convert()),
                RoadSections = trip.RoadSections?.Select(tripSection => tripSection.Convert())
                    .Where(roadSection => roadSection != null),
            };
            var model = tripModel;

            // Leg coordinates are appended in leg order, and a missing latitude or longitude
            // becomes 0.
            if (trip.Legs != null)
            {
                tripModel.OriginalCoordinates = new List<LocationCoordinates>();

                foreach (var rodisTripLeg in trip.Legs)
                {
                    if (rodisTripLeg.Coordinates != null)
                    {
                        tripModel.OriginalCoordinates.AddRange(rodisTripLeg.Coordinates.Select(c => new LocationCoordinates
                        {
                            Latitude = c.Latitude.GetValueOrDefault(),
                            Longitude = c.Longitude.GetValueOrDefault(),
                        }));
                    }
                }
            }

            // If the legs produced no coordinates, the original route coordinates are used
            // instead; when those are absent, the property ends up null.
            if (tripModel.OriginalCoordinates == null || !tripModel.OriginalCoordinates.Any())
            {
                tripModel.OriginalCoordinates = trip.OriginalRouteCoordinates?.Select(c =>
                    new LocationCoordinates
                    {
                        Latitude = c.Latitude,
                        Longitude = c.Longitude,
                    }).ToList();
            }

            // model and tripModel are the same object, so it includes the coordinates set above.
            return model;
        }
    }
}
