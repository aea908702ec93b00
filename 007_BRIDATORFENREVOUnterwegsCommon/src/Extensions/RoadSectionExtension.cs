using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// Extension class for converting and mapping roadsections
    /// </summary>
    public static class RoadSectionExtension
    {
        /// <summary>
        /// Converts the specified roadsection to a model.
        /// </summary>
        /// <param name="roadSection">The roadSection.</param>
        /// <returns><see cref="RoadSectionModel"/> containing the roadsection.</returns>
        public static RoadSectionModel Convert(this RoadSection roadSection)
        {
            // A section missing bridator road, direction or either kilometre bound cannot be placed on
            // the road, so it yields null instead of a partial model; callers must expect null.
            if (string.IsNullOrWhiteSpace(roadSection.Road) ||
                string.IsNullOrWhiteSpace(roadSection.Direction) ||
                !roadSection.FromKm.HasValue ||
                !roadSection.ToKm.HasValue)
            {
                return null;
            }

            // The result carries no section or route id, since the backend section has none; those
            // are set when the model is stored.
            return new RoadSectionModel
            {
                RoadName = roadSection.Road,
                Direction = roadSection.Direction,
                FromKm = roadSection.FromKm.Value,
                ToKm = roadSection.ToKm.Value
            };
        }

        /// <summary>
        /// Maps the model to a database record; a section id of zero is left for the database to
        /// assign.
        /// </summary>
        public static RoadSectionEntity ToEntity(this RoadSectionModel model)
        {
            return new RoadSectionEntity
            {
                Id = model.RoadSectionId,
                RouteId = model.RouteId,
                RoadName = model.RoadName,
                Direction = model.Direction,
                FromKm = model.FromKm,
                ToKm = model.ToKm
            };
        }

        public static RoadSectionModel ToModel(this RoadSectionEntity entity)
        {
            return new RoadSectionModel
            {
                RoadSectionId = entity.Id,
                RouteId = entity.RouteId,
                RoadName = entity.RoadName,
                Direction = entity.Direction,
                FromKm = entity.FromKm,
                ToKm = entity.ToKm
            };
        }
    }
}
