/*
 * Maps a backend post-pay configuration onto the app's PostPayConfigModel, copying each field
 * one-to-one.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class PostPayConfigExtension
    {
        /// <summary>
        /// config is used without a null check, so a null configuration throws
        /// NullReferenceException. PostpayId and TripCount are nullable on the source and become 0
        /// when missing; for example, a null TripCount is reported as 0. Every other value, dates
        /// and URLs included, is assigned unchanged.
        /// </summary>
        public static PostPayConfigModel Convert(this PostPayConfiguration config)
        {
            return new PostPayConfigModel
            {
                PostpayId = config.PostpayId.GetValueOrDefault(),
                State = config.State,
                PaymentProfileId = config.PaymentProfileId,
                PaymentProfileTitle = config.PaymentProfileTitle,
                PaymentProfileTypeDescription = config.PaymentProfileTypeDescription,
                PaymentProfileSubtypeDescription = config.PaymentProfileSubtypeDescription,
                PaymentProfileExpired = config.PaymentProfileExpired,
                PaymentProfileExpirationDateUtc = config.PaymentProfileExpirationDateUtc,
                Nationality = config.Nationality,
                LicensePlateNumber = config.LicensePlateNumber,
                LicensePlateType = config.LicensePlateType,
                CreatedDate = config.CreatedDate,
                ModifiedDate = config.ModifiedDate,
                LastActivationDateUtc = config.LastActivationDateUtc,
                WebshopDetailUrl = config.WebshopDetailUrl,
                WebshopBackPayUrl = config.WebshopBackPayUrl,
                TripCount = config.TripCount.GetValueOrDefault(),
            };
        }
    }
}
