/*
 * Represents one post-pay configuration as a product, adding its payment profile, plate details,
 * dates and trip count to ProductModel. The four display properties are overridden with
 * getter-only bodies: StatusText follows State, IconSource returns a fixed embedded resource, and
 * ProductName and ProductInfo are looked up through TranslationHelper.
 * ProductModel.ProductTypeOrder ranks this exact type third.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class PostPayConfigModel : ProductModel
    {
        public long PostpayId { get; set; }

        public PostPayConfigState State { get; set; }

        public long? PaymentProfileId { get; set; }

        public string PaymentProfileTitle { get; set; }

        public string PaymentProfileTypeDescription { get; set; }

        public string PaymentProfileSubtypeDescription { get; set; }

        public bool PaymentProfileExpired { get; set; }

        public DateTime? PaymentProfileExpirationDateUtc { get; set; }

        public string Nationality { get; set; }

        /// <summary>
        /// Kennzeichnen oder Abstecher
        /// </summary>
        public LicensePlateType LicensePlateType { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime ModifiedDate { get; set; }

        public DateTime? LastActivationDateUtc { get; set; }

        public string WebshopDetailUrl { get; set; }
        public string WebshopBackPayUrl { get; set; }

        public int TripCount { get; set; }

        /// <inheritdoc />
        public override string StatusText
        {
            // Only PostPayConfigState.Active gives the Active text, and every other state shows
            // Inactive. Because only the getter is overridden, a value assigned through the
            // inherited setter is stored but never read back.
            get
            {
                return State == PostPayConfigState.Active
                    ? TranslationHelper.GetResource(TranslationKeys.Active)
                    : TranslationHelper.GetResource(TranslationKeys.Inactive);
            }
        }

        /// <inheritdoc />
        public override string IconSource
        {
            get
            {
                // The URI names the SVG by its embedded resource path together with the assembly
                // that holds it.
                return "resource://BRIDATOR.FENREVO.Unterwegs.Common.Resources.SmFlex.svg?assembly=BRIDATOR.FENREVO.Unterwegs.Common";
            }
        }

        /// <inheritdoc />
        public override string ProductName
        {
            get
            {
                // These lookups pass literal resource keys rather than TranslationKeys constants,
                // so the resources must exist under exactly these names.
                return TranslationHelper.GetResource("DigitalRouteToll");
            }
        }

        /// <inheritdoc />
        public override string ProductInfo
        {
            get
            {
                return TranslationHelper.GetResource("FLEX");
            }
        }
    }
}
