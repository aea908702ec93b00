/*
 * Holds one construction site record: its road, kilometer range, times, ramp data and media.
 * NotMapped members keep the computed display texts out of the data mapping. KmTxt, OnRampText and
 * RoadworkReason are combined into DetailsTxt, the phase times are passed to AnnouncementHelper,
 * and the kilometer texts come from translated resource templates.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.Forms.Maps;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    [Description("Construction sites")]
    public class ConstructionSiteModel : IAnnouncementHolder, IDirectionHolder
    {
        [NotMapped]
        public string AnnouncementText => AnnouncementHelper.GetAnnouncementText(PhaseStartTime, PhaseEndTime);

        public string BeginLocationText { get; set; }

        /// <summary>
        /// OnRampText carries bridator own trailing space so it joins KmTxt. Trim only removes outer
        /// spaces. A null RoadworkReason still leaves the leading ", ".
        /// </summary>
        [NotMapped] public string DetailsTxt => (RoadworkReason + ", " + OnRampText + KmTxt)?.Trim();
        public RoadDirection Direction { get; set; }
        public string DirectionText { get; set; }
        public string EndLocationText { get; set; }
        public string Icon { get; set; }
        public string ImageMostAffectedSection { get; set; }
        public bool IsCounterDirectionAffected { get; set; }
        public bool IsMovingRoadwork { get; set; }
        public double KmCenter { get; set; }
        public double KmCenterLatitude { get; set; }
        public double KmCenterLongitude { get; set; }
        public double KmFrom { get; set; }

        /// <summary>
        /// Rounds KmFrom to one decimal (12.34 gives 12.3), fills it into the translated template,
        /// and then turns literal backslash-n sequences from the resource into real line breaks.
        /// </summary>
        [NotMapped] public string KmFromText => string.Format(TranslationHelper.GetResource(TranslationKeys.TrafficEventAtKilometer), System.Math.Round(KmFrom, 1)).Replace("\\n", System.Environment.NewLine);

        public Position KmFromPosition { get; set; }

        public double KmTo { get; set; }
        public double KmToLatitude { get; set; }
        public double KmToLongitude { get; set; }

        /// <summary>
        /// Shows "km X" for a point site, otherwise a translated "for L km" length text.
        /// </summary>
        [NotMapped]
        public string KmTxt
        {
            get
            {
                string justKm = $"km {System.Math.Round(KmCenter, 1)}";
                // For example, KmFrom 10.0 and KmTo 12.46 give a length of 2.46, which is shown as
                // 2.5 km.
                double length = System.Math.Abs(KmFrom - KmTo);

                // A length of zero, such as KmFrom and KmTo both 5 with KmCenter 5.2, becomes 0.1
                // km rather than 0 km.
                if (length < 0.1) length = 0.1;

                string firstPartOnly = $"{TranslationHelper.GetResource(TranslationKeys.WordFor)} {System.Math.Round(length, 1)} km";

                // This uses exact double equality, so only identical values for from, to and
                // center count as a single point.
                if (KmFrom == KmTo && KmFrom == KmCenter) return justKm;

                return firstPartOnly;
            }
        }

        /// <summary>
        /// Returns an empty string, not null, when RoadworkOnRamp is false, so DetailsTxt adds
        /// nothing for it.
        /// </summary>
        [NotMapped]
        public string OnRampText => RoadworkOnRamp ? $"{TranslationHelper.GetResource(TranslationKeys.Ramp)} " : "";

        public string PhaseEndTime { get; set; }
        public string PhaseStartTime { get; set; }
        public string RampText { get; set; }
        /// <summary>
        /// Returns null rather than an empty sequence for blank RampText. The split keeps empty
        /// entries, so "A||B" gives three items, one of them empty.
        /// </summary>
        [NotMapped] public IEnumerable<string> RampTextEnumerable => !string.IsNullOrWhiteSpace(RampText) ? RampText.Split("|") : null;
        public RoadModel Road { get; set; }
        public string RoadworkDurationText { get; set; }
        public string RoadworkEndTime { get; set; }
        public bool RoadworkOnRamp { get; set; }
        public string RoadworkReason { get; set; }
        public string RoadworkStartTime { get; set; }
        public string RoadworkText { get; set; }
        public int SpeedLimit { get; set; }
        public string VideoUrl { get; set; }
        public string[] WebcamIds { get; set; }
        public IList<WebCamModel> WebCams { get; set; }
    }
}
