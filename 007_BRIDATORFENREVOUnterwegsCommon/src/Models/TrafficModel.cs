/*
 * Holds one traffic message as received, plus display texts derived on read. For ILocationHolder
 * its position is KmFromPosition, the point at the start kilometre. The KmTo coordinates are kept
 * separately and are not used there. The [NotMapped] properties are computed from other fields and
 * are left out of the entity mapping, so only the plain properties are stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A traffic message placed at bridator start kilometre and grouped by road and direction.
    /// </summary>
    [Description("Traffic messages")]
    public class TrafficModel : ILocationHolder, IAnnouncementHolder, IDirectionHolder
    {
        #region Properties

        public long AmId { get; set; }

        public long AmVersion { get; set; }

        /// <summary>
        /// Built on each read from ValidityFrom and PrognosisDuration by AnnouncementHelper.
        /// StreetNavGroupedList counts the messages whose text here is non-empty.
        /// </summary>
        [NotMapped]
        public string AnnouncementText
        {
            get
            {
                return AnnouncementHelper.GetAnnouncementText(this.ValidityFrom, this.PrognosisDuration);
            }
        }

        public int AverageSpeed { get; set; }

        public string AverageSpeedText { get; set; }

        public string DelayText { get; set; }

        public int DelayTime { get; set; }

        public RoadDirection Direction { get; set; }

        public string DirectionTxt { get; set; }

        public string DiversionTxt { get; set; }

        public long EventAmId { get; set; }

        public string EventTxt { get; set; }

        public string Icon { get; set; }

        public string Id { get; set; }

        public string ImpactPrimaryTxt { get; set; }

        public string ImpactSecondaryTxt { get; set; }

        public bool IsTotalClosure { get; set; }

        public double KmFrom { get; set; }

        [NotMapped]
        public string KmFromText
        {
            get
            {
                // Rounds KmFrom to one decimal, so 12.36 gives 12.4, and fills it into the
                // translated template. The literal two-character sequence \n in that template is
                // then turned into a real line break.
                return string.Format(TranslationHelper.GetResource(TranslationKeys.TrafficEventAtKilometer), Math.Round(this.KmFrom, 1)).Replace("\\n", System.Environment.NewLine);
            }
        }

        public Position KmFromPosition { get; set; }

        public double KmTo { get; set; }

        public double KmToLatitude { get; set; }

        public double KmToLongitude { get; set; }

        public string KmTxt { get; set; }

        /// <summary>
        /// KmFromPosition is a struct, so these never fail on null; an unset position reads as 0,
        /// 0.
        /// </summary>
        public double Latitude
        {
            get { return this.KmFromPosition.Latitude; }
        }

        public double Longitude
        {
            get { return this.KmFromPosition.Longitude; }
        }

        public string MessageTxt { get; set; }

        public long PrognosisDuration { get; set; }

        public string RecommendationTxt { get; set; }

        public string ReroutingTxt { get; set; }

        public RoadModel Road { get; set; }

        public string Source { get; set; }

        public string TunnelClosureTxt { get; set; }

        [NotMapped]
        public IEnumerable<string> TunnelTextEnumerable
        {
            get
            {
                // Splits on "|", so "Tunnel A|Tunnel B" gives two entries. A blank text returns
                // null rather than an empty sequence, so callers must check for null.
                if (!string.IsNullOrWhiteSpace(this.TunnelClosureTxt))
                {
                    return this.TunnelClosureTxt.Split("|");
                }

                return null;
            }
        }

        public string TypeEvent { get; set; }

        public string TypeEventDetails { get; set; }

        public string UpdateTime { get; set; }

        public string ValidityFrom { get; set; }

        public string[] WebcamIds { get; set; }

        public IList<WebCamModel> WebCams { get; set; }

        #endregion Properties
    }
}
