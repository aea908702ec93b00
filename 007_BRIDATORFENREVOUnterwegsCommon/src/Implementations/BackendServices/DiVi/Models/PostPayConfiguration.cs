/*
 * Describes one DiVi post-pay setup: the vehicle's license plate, the linked payment profile, its
 * state and trip count, and two webshop links. Json.NET fills the properties by the camelCase
 * names given in the attributes.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class PostPayConfiguration
    {
        /// <summary>
        /// CreatedDate and ModifiedDate are not nullable, so a missing value leaves
        /// DateTime.MinValue instead of null; check for that before showing or comparing them.
        /// </summary>
        [JsonProperty(PropertyName = "createdDate")]
        public DateTime CreatedDate { get; set; }

        [JsonProperty(PropertyName = "lastActivationDateUtc")]
        public DateTime? LastActivationDateUtc { get; set; }

        [JsonProperty(PropertyName = "licensePlateNumber")]
        public string LicensePlateNumber { get; set; }

        /// <summary>
        /// If the key is absent the enum keeps its default, the member with value 0; the same holds
        /// for State.
        /// </summary>
        [JsonProperty(PropertyName = "licensePlateType")]
        public LicensePlateType LicensePlateType { get; set; }

        [JsonProperty(PropertyName = "modifiedDate")]
        public DateTime ModifiedDate { get; set; }

        [JsonProperty(PropertyName = "nationality")]
        public string Nationality { get; set; }

        [JsonProperty(PropertyName = "paymentProfileExpirationDateUtc")]
        public DateTime? PaymentProfileExpirationDateUtc { get; set; }

        /// <summary>
        /// A plain bool, so an absent key reads as false rather than unknown, while the expiry date
        /// beside it may still be null.
        /// </summary>
        [JsonProperty(PropertyName = "paymentProfileExpired")]
        public bool PaymentProfileExpired { get; set; }

        [JsonProperty(PropertyName = "paymentProfileId")]
        public long? PaymentProfileId { get; set; }

        [JsonProperty(PropertyName = "paymentProfileSubtypeDescription")]
        public string PaymentProfileSubtypeDescription { get; set; }

        [JsonProperty(PropertyName = "paymentProfileTitle")]
        public string PaymentProfileTitle { get; set; }

        [JsonProperty(PropertyName = "paymentProfileTypeDescription")]
        public string PaymentProfileTypeDescription { get; set; }

        /// <summary>
        /// The ids and the trip count are nullable, so null means the server sent no value, not
        /// zero.
        /// </summary>
        [JsonProperty(PropertyName = "postpayId")]
        public long? PostpayId { get; set; }

        [JsonProperty(PropertyName = "state")]
        public PostPayConfigState State { get; set; }

        [JsonProperty(PropertyName = "tripCount")]
        public int? TripCount { get; set; }

        [JsonProperty(PropertyName = "webshopBackPayUrl")]
        public string WebshopBackPayUrl { get; set; }

        [JsonProperty(PropertyName = "webshopDetailUrl")]
        public string WebshopDetailUrl { get; set; }
    }
}
