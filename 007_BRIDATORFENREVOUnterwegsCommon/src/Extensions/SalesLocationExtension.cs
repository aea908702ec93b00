/*
 * Maps sales locations between three shapes: the backend point-of-sale record, the app model and
 * the stored entity. Data usually flows from a backend record to a model, then to an entity for
 * storage, and back to a model when it is read. The entity keeps latitude and longitude as two
 * flat columns, while the model groups them in one coordinates object, so these methods split and
 * rebuild that pair. Every method returns null for null input.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class SalesLocationExtension
    {
        /// <summary>
        /// Flattens the model's coordinates into the Latitude and Longitude columns, so Location
        /// must be set: a model with a null Location throws here. DatabaseId becomes the entity
        /// key, so a model that came straight from a backend record carries the default id.
        /// </summary>
        public static SalesLocationEntity ToEntity(this SalesLocationModel model)
        {
            if (model == null)
            {
                return null;
            }

            return new SalesLocationEntity
                   {
                       Id = model.DatabaseId,
                       City = model.City,
                       Fax = model.Fax,
                       HasDivi = model.HasDivi,
                       HasGo = model.HasGo,
                       HasVignette = model.HasVignette,
                       Latitude = model.Location.Latitude,
                       Longitude = model.Location.Longitude,
                       OpeningHoursText = model.OpeningHoursText,
                       Phone = model.Phone,
                       PhotoUrl = model.PhotoUrl,
                       PosName = model.PosName,
                       RegionIds = model.RegionIds,
                       Street = model.Street,
                       Updatetime = model.Updatetime,
                       Zip = model.Zip
            };
        }

        /// <summary>
        /// Backend fields may be missing, and each gap is filled with a default: a flag that is
        /// null or false becomes false, a missing latitude or longitude becomes 0, and a missing
        /// Zip becomes 0. DatabaseId is not set, so the model is not yet linked to a stored row.
        /// </summary>
        public static SalesLocationModel ToModel(this PointOfSale pointOfSale)
        {
            if (pointOfSale == null)
            {
                return null;
            }

            return new SalesLocationModel
                   {
                       City = pointOfSale.City,
                       Fax = pointOfSale.Fax,
                       HasDivi = pointOfSale.HasDivi == true,
                       HasGo = pointOfSale.HasGo == true,
                       HasVignette = pointOfSale.HasVignette == true,
                       Location = new LocationCoordinates
                                  {
                                      Latitude = pointOfSale.Wgs84Lat.GetValueOrDefault(),
                                      Longitude = pointOfSale.Wgs84Lon.GetValueOrDefault()
                                  },
                       OpeningHoursText = pointOfSale.OpeningHoursText,
                       Phone = pointOfSale.Phone,
                       PhotoUrl = pointOfSale.PhotoUrl,
                       PosName = pointOfSale.PosName,
                       RegionIds = pointOfSale.RegionIds,
                       Street = pointOfSale.Street,
                       Updatetime = pointOfSale.Updatetime,
                       Zip = pointOfSale.Zip ?? 0
            };
        }

        /// <summary>
        /// Reverses ToEntity by rebuilding the coordinates object from the two columns, so a model
        /// that is stored and read back keeps its position and database id.
        /// </summary>
        public static SalesLocationModel ToModel(this SalesLocationEntity entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new SalesLocationModel
            {
                   DatabaseId = entity.Id,
                   City = entity.City,
                   Fax = entity.Fax,
                   HasDivi = entity.HasDivi,
                   HasGo = entity.HasGo,
                   HasVignette = entity.HasVignette,
                   Location = new LocationCoordinates
                              {
                                  Latitude = entity.Latitude,
                                  Longitude = entity.Longitude
                              },
                   OpeningHoursText = entity.OpeningHoursText,
                   Phone = entity.Phone,
                   PhotoUrl = entity.PhotoUrl,
                   PosName = entity.PosName,
                   RegionIds = entity.RegionIds,
                   Street = entity.Street,
                   Updatetime = entity.Updatetime,
                   Zip = entity.Zip
            };
        }
    }
}
