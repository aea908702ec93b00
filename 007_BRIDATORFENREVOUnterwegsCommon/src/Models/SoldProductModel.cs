/*
 * Describes a purchased toll product and derives its display texts from TicketType,
 * HasSubscription, the pass counts and the validity dates. IconSource, IsVignette and IsSondermaut
 * group the vignette and Sondermaut ticket types the same way, so a new TicketType value has to be
 * added to all three switches and to AnnualCardOrSubscription. ProductInfo shows
 * AnnualCardOrSubscription. ValidityText shows the date range or falls back to Status. StatusText
 * shows a renewal hint only for yearly vignettes in December. Every derived text is recomputed on
 * each read from the current properties and DateTime.Today.
 */
using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A purchased ticket, with derived texts for bridator type, validity and renewal hint.
    /// </summary>
    public class SoldProductModel : ProductModel
    {
        #region Properties

        /// <summary>
        /// A subscription overrides every ticket type. Yearly vignettes show the year before
        /// ValidTo's year, so a ValidTo in year N gives the label followed by N − 1. A null ValidTo
        /// formats as nothing and leaves a trailing space after the label. Monthly, daily and
        /// one-day vignettes and Unknown fall to the default and get an empty string.
        /// </summary>
        public string AnnualCardOrSubscription
        {
            get
            {
                if (this.HasSubscription)
                {
                    return TranslationHelper.GetResource(TranslationKeys.Subscription);
                }

                switch (this.TicketType)
                {
                    case TicketType.VignetteYearly:
                    case TicketType.VignetteMotorbikeYearly:
                        return string.Format("{0} {1}", TranslationHelper.GetResource(TranslationKeys.AnnualCard), this.ValidTo?.Year - 1);
                    case TicketType.SondermautYearly:
                        return TranslationHelper.GetResource(TranslationKeys.AnnualCard);
                    case TicketType.SondermautTrips:
                        // Exactly one pass uses the singular text. Zero and any larger count use
                        // the plural, with NumberOfPasses filling placeholder {0}.
                        if (this.NumberOfPasses == 1)
                        {
                            return string.Format(TranslationHelper.GetResource(TranslationKeys.TripSingular), this.NumberOfPasses);
                        }

                        return string.Format(TranslationHelper.GetResource(TranslationKeys.TripPlural), this.NumberOfPasses);

                    case TicketType.SondermautMultitrip:
                        return TranslationHelper.GetResource(TranslationKeys.MultitripCard);

                    default:
                        return string.Empty;
                }
            }
        }

        public bool HasSubscription { get; set; }

        /// <summary>
        /// Returns a resource URI that carries the assembly name as its query. The vignette group
        /// matches IsVignette, and the Sondermaut group matches IsSondermaut.
        /// </summary>
        public override string IconSource
        {
            get
            {
                switch (this.TicketType)
                {
                    case TicketType.VignetteYearly:
                    case TicketType.VignetteMonthly:
                    case TicketType.VignetteDaily:
                    case TicketType.VignetteMotorbikeYearly:
                    case TicketType.VignetteMotorbikeMonthly:
                    case TicketType.VignetteMotorbikeDaily:
                    case TicketType.VignetteOneDay:
                        return "resource://BRIDATOR.FENREVO.Unterwegs.Common.Resources.Vignette.svg?assembly=BRIDATOR.FENREVO.Unterwegs.Common";
                    case TicketType.SondermautYearly:
                    case TicketType.SondermautTrips:
                    case TicketType.SondermautMultitrip:
                        return "resource://BRIDATOR.FENREVO.Unterwegs.Common.Resources.Streckenmaut.svg?assembly=BRIDATOR.FENREVO.Unterwegs.Common";
                    case TicketType.Unknown:
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsCancelled { get; set; }

        public bool IsSondermaut
        {
            get
            {
                return this.TicketType == TicketType.SondermautYearly || this.TicketType == TicketType.SondermautTrips || this.TicketType == TicketType.SondermautMultitrip;
            }
        }

        public bool IsVignette
        {
            get
            {
                switch (this.TicketType)
                {
                    case TicketType.VignetteYearly:
                    case TicketType.VignetteMonthly:
                    case TicketType.VignetteDaily:
                    case TicketType.VignetteMotorbikeYearly:
                    case TicketType.VignetteMotorbikeMonthly:
                    case TicketType.VignetteMotorbikeDaily:
                    case TicketType.VignetteOneDay:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public LicensePlateType LicensePlateType { get; set; }

        public string Nationality { get; set; }

        public bool NotificationActivated { get; set; }

        public int NumberOfPasses { get; set; }

        public int NumberOfRemainingPasses { get; set; }

        public DateTime? OrderDate { get; set; }

        public string OrderId { get; set; }

        public int? RouteId { get; set; }

        public IList<RemainingTransitsPerRouteModel> RemainingTransitsPerRoute;

        public string Status { get; set; }

        public string TicketId { get; set; }

        public string TicketNumber { get; set; }

        public TicketType TicketType { get; set; }

        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Shows a single dd.MM.yyyy date when both ends fall on the same calendar day, whatever
        /// the time of day, and two dates on separate lines otherwise. If either date is missing,
        /// the raw Status string is returned instead, and it may be null.
        /// </summary>
        public override string ValidityText
        {
            get
            {
                if (this.ValidFrom.HasValue && this.ValidTo.HasValue)
                {
                    if (this.ValidFrom.Value.Date == this.ValidTo.Value.Date)
                    {
                        return string.Format("{0:dd.MM.yyyy}", this.ValidFrom.Value.Date);
                    }
                    else
                    {
                        return string.Format("{0:dd.MM.yyyy}{1}{2:dd.MM.yyyy}", this.ValidFrom.Value.Date, Environment.NewLine, this.ValidTo.Value.Date);
                    }
                }
                return this.Status;
            }
        }

        public DateTime? ValidTo { get; set; }

        public string VariantName { get; set; }

        #endregion Properties

        #region Finals

        /// <summary>
        /// The product info of a sold ticket is the same text as AnnualCardOrSubscription.
        /// </summary>
        public override string ProductInfo => this.AnnualCardOrSubscription;

        /// <summary>
        /// Shows the new-vignette hint only for yearly car or motorbike vignettes, only when today
        /// is in December (month &gt; 11), and only while ValidTo lies in a later year than today.
        /// Example: in December of year N, a ValidTo in N + 1 shows the hint and a ValidTo in N
        /// does not. A null ValidTo becomes -1 and never shows it.
        /// </summary>
        public override string StatusText
        {
            get
            {
                if ((this.TicketType == TicketType.VignetteYearly || this.TicketType == TicketType.VignetteMotorbikeYearly)
                    && DateTime.Today.Month > 11
                    && DateTime.Today.Year < (this.ValidTo?.Year ?? -1))
                {
                    return TranslationHelper.GetResource(TranslationKeys.NewVignetteAvailable);
                }

                return string.Empty;
            }
        }

        #endregion Finals
    }
}
