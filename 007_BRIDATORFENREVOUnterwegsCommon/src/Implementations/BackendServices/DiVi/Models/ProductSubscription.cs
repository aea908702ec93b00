/*
 * Subscription details attached to a sold DiVi product: cancellation deadline, renewal and
 * validity dates and the payment profile used.
 */
using System;
using Newtonsoft.Json;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models
{
    public class ProductSubscription
    {
        [JsonProperty(PropertyName = "cancelationDeadline")]
        public DateTime CancelationDeadline { get; set; }

        /// <summary>
        /// The JSON key is written Date with a capital letter, unlike the camelCase keys around it;
        /// it and CancelationDeadline default to DateTime.MinValue when absent.
        /// </summary>
        [JsonProperty(PropertyName = "Date")]
        public DateTime Date { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Separate from SoldProduct.IsCancelled; each is read from its own JSON object.
        /// </summary>
        [JsonProperty(PropertyName = "isCancelled")]
        public bool IsCancelled { get; set; }

        [JsonProperty(PropertyName = "paymentOnAccount")]
        public bool PaymentOnAccount { get; set; }

        [JsonProperty(PropertyName = "paymentProfileExpirationDate")]
        public DateTime? PaymentProfileExpirationDate { get; set; }

        [JsonProperty(PropertyName = "paymentProfileName")]
        public string PaymentProfileName { get; set; }

        [JsonProperty(PropertyName = "renewalDate")]
        public DateTime? RenewalDate { get; set; }

        [JsonProperty(PropertyName = "validFromDate")]
        public DateTime? ValidFromDate { get; set; }
    }
}
