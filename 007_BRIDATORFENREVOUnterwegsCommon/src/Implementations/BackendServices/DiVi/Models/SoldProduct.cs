/*
 * A product bought through DiVi, as returned in JSON: vehicle plate data, order and ticket
 * identifiers, validity window, pass counts, an optional subscription and a per-route breakdown of
 * remaining transits. Nested objects are deserialized into RemainingTransitsPerRoute and
 * ProductSubscription.
 */
using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class SoldProduct
    {
        [JsonProperty(PropertyName = "isCancelled")]
        public bool IsCancelled { get; set; }

        [JsonProperty(PropertyName = "licensePlateNumber")]
        public string LicensePlateNumber { get; set; }

        [JsonProperty(PropertyName = "licensePlateType")]
        public LicensePlateType LicensePlateType { get; set; }

        [JsonProperty(PropertyName = "nationality")]
        public string Nationality { get; set; }

        [JsonProperty(PropertyName = "notificationActivated")]
        public bool NotificationActivated { get; set; }

        /// <summary>
        /// Both pass counts are nullable, so code doing arithmetic on them must handle a missing
        /// value.
        /// </summary>
        [JsonProperty(PropertyName = "numberOfPasses")]
        public int? NumberOfPasses { get; set; }

        [JsonProperty(PropertyName = "numberOfRemainingPasses")]
        public int? NumberOfRemainingPasses { get; set; }

        [JsonProperty(PropertyName = "orderDate")]
        public DateTime? OrderDate { get; set; }

        [JsonProperty(PropertyName = "orderId")]
        public string OrderId { get; set; }

        [JsonProperty(PropertyName = "productName")]
        public string ProductName { get; set; }

        /// <summary>
        /// Null when the key is missing, not an empty sequence, so enumerate it only after a null
        /// check.
        /// </summary>
        [JsonProperty(PropertyName = "remainingTransitsPerRoute")]
        public IEnumerable<RemainingTransitsPerRoute> RemainingTransitsPerRoute { get; set; }

        [JsonProperty(PropertyName = "routeId")]
        public int? RouteId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Null when the JSON carries no subscription object.
        /// </summary>
        [JsonProperty(PropertyName = "subscription")]
        public ProductSubscription Subscription { get; set; }

        [JsonProperty(PropertyName = "ticketId")]
        public string TicketId { get; set; }

        [JsonProperty(PropertyName = "ticketNumber")]
        public string TicketNumber { get; set; }

        /// <summary>
        /// TicketType and LicensePlateType are non-nullable enums, so an absent key yields the
        /// member with value 0.
        /// </summary>
        [JsonProperty(PropertyName = "ticketType")]
        public TicketType TicketType { get; set; }

        /// <summary>
        /// ValidFrom and ValidTo may each be null, leaving that end of the validity window unset.
        /// </summary>
        [JsonProperty(PropertyName = "validFrom")]
        public DateTime? ValidFrom { get; set; }

        [JsonProperty(PropertyName = "validTo")]
        public DateTime? ValidTo { get; set; }

        [JsonProperty(PropertyName = "variantName")]
        public string VariantName { get; set; }
    }
}
