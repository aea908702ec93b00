/*
 * Holds one point-of-sale record read from JSON by Newtonsoft.Json, covering its address, contact
 * details, coordinates and a set of three-state service flags. Every property is nullable or a
 * reference type, so a missing key never throws and only leaves the value null.
 */
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class PointOfSale {
        /// <summary>
        /// Quersumme
        /// </summary>
        [JsonProperty("checksum")]
        public int? Checksum { get; set; }

       
        /// <summary>
        /// Ort
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }


        /// <summary>
        /// Ländername
        /// </summary>
        [JsonProperty("country_name")]
        public string CountryName { get; set; }


        /// <summary>
        /// Faxnummer
        /// </summary>
        [JsonProperty("fax")]
        public string Fax { get; set; }


        /// <summary>
        /// Giplink(Dir1)
        /// </summary>
        [JsonProperty("giplink_dir1")]
        public int? GiplinkDir1 { get; set; }


        /// <summary>
        /// GipLink (Dir2)
        /// </summary>
        [JsonProperty("giplink_dir2")]
        public int? GiplinkDir2 { get; set; }


        /// <summary>
        /// The has_ flags and IsAustria are bool?, so null means the backend left the key out or
        /// sent null, which is not the same as false.
        /// </summary>
        [JsonProperty("has_divi")]
        public bool? HasDivi { get; set; }


        [JsonProperty("has_go")]
        public bool? HasGo { get; set; }


        [JsonProperty("has_vignette")]
        public bool? HasVignette { get; set; }


        [JsonProperty("is_austria")]
        public bool? IsAustria { get; set; }


        /// <summary>
        /// Opening hours are free text and are not parsed.
        /// </summary>
        [JsonProperty("opening_hours_text")]
        public string OpeningHoursText { get; set; }


        /// <summary>
        /// Telefonnummer
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }


        /// <summary>
        /// Foto-URL
        /// </summary>
        [JsonProperty("photo_url")]
        public string PhotoUrl { get; set; }


        /// <summary>
        /// Mautstellennummer
        /// </summary>
        [JsonProperty("pos_id")]
        public string PosId { get; set; }


        /// <summary>
        /// Zahlstellenname
        /// </summary>
        [JsonProperty("pos_name")]
        public string PosName { get; set; }


        /// <summary>
        /// RegionIds is kept as one string; any splitting into separate ids is left to the caller.
        /// </summary>
        [JsonProperty("region_ids")]
        public string RegionIds { get; set; }


        /// <summary>
        /// Name der Straße
        /// </summary>
        [JsonProperty("street")]
        public string Street { get; set; }



        /// <summary>
        /// Zeitpunkt der letzten Änderung
        /// </summary>
        [JsonProperty("updatetime")]
        public string Updatetime { get; set; }


        /// <summary>
        /// WGS84-Breitengrad
        /// </summary>
        [JsonProperty("wgs84_lat")]
        public double? Wgs84Lat { get; set; }


        /// <summary>
        /// WGS84-Längengrad
        /// </summary>
        [JsonProperty("wgs84_lon")]
        public double? Wgs84Lon { get; set; }

        /// <summary>
        /// Postleitzahl
        /// </summary>
        [JsonProperty("zip")]
        public int? Zip { get; set; }
    }
}
