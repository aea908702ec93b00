/*
 * Holds the parking counts for one truck site. Free, occupied and total places are set
 * independently and are not cross-checked here.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class TruckParkingInfoModel
    {
        #region Properties

        public long DatabaseId { get; set; }

        public long FreeParkingPlaces { get; set; }

        public string Id { get; set; }

        public long NumberParkingPlaces { get; set; }

        public long OccupiedParkingPlaces { get; set; }

        public string Status { get; set; }

        #endregion Properties
    }
}
