/*
 * Represents one travel-time or border waiting-time entry between two points, with a text for each
 * direction. InfoType is compared case-insensitively with "standard" and "border" and chooses the
 * title prefix and the bottom info text. Each direction text alone decides its label colour.
 * PoiLeftType and PoiRightType choose icons through GetIcon. All derived values are recomputed on
 * every read.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class TravelTimeModel
    {
        #region Properties

        /// <summary>
        /// Standard is checked first. An InfoType that is neither yields an empty string.
        /// </summary>
        public string AdditionalBottomInfo
        {
            get
            {
                if (this.IsStandard)
                {
                    return TranslationHelper.GetResource(TranslationKeys.TravelTimeInfo);
                }
                if (this.IsBorder)
                {
                    return TranslationHelper.GetResource(TranslationKeys.BorderWaitingTimeInfo);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Spaces are removed before the check, so "&lt; 5 min" becomes "&lt;5min" and turns Green,
        /// while "12 min" turns Red. Any text starting with "&lt;5" after that, such as "&lt; 50
        /// min", also counts as Green.
        /// </summary>
        public ColoredLabelState ColoredLabelState1
        {
            get
            {
                // Default when the text has no data. A null Direction1Text also gets the default
                // colour.
                if (!this.HasNoDataText1 && this.Direction1Text != null)
                {
                    if (this.Direction1Text.Replace(" ", "").StartsWith("<5"))
                    {
                        return ColoredLabelState.Green;
                    }

                    return ColoredLabelState.Red;
                }

                return ColoredLabelState.Default;
            }
        }

        public ColoredLabelState ColoredLabelState2
        {
            get
            {
                // Same rule as ColoredLabelState1, applied to Direction2Text.
                if (!this.HasNoDataText2 && this.Direction2Text != null)
                {
                    if (this.Direction2Text.Replace(" ", "").StartsWith("<5"))
                    {
                        return ColoredLabelState.Green;
                    }

                    return ColoredLabelState.Red;
                }

                return ColoredLabelState.Default;
            }
        }

        public string Direction1Text { get; set; }

        public string Direction2Text { get; set; }

        public bool HasNoDataText1
        {
            get
            {
                // Lowercases, removes spaces and looks for "keinedaten", so "Keine Daten" matches.
                // A null text gives false.
                return this.Direction1Text?.ToLower().Replace(" ", "").Contains("keinedaten") ?? false;
            }
        }

        public bool HasNoDataText2
        {
            get
            {
                return this.Direction2Text?.ToLower().Replace(" ", "").Contains("keinedaten") ?? false;
            }
        }

        public string InfoType { get; set; }

        public bool IsBorder
        {
            get
            {
                // A null InfoType gives false. Any other value, such as "route", makes both
                // IsBorder and IsStandard false.
                return this.InfoType?.ToLower()?.Equals("border") == true;
            }
        }

        public bool IsStandard
        {
            get
            {
                return this.InfoType?.ToLower()?.Equals("standard") == true;
            }
        }

        public string LeftIconSource
        {
            get
            {
                return this.GetIcon(this.PoiLeftType);
            }
        }

        public string PoiLeft { get; set; }

        public string PoiLeftType { get; set; }

        public string PoiRight { get; set; }

        public string PoiRightType { get; set; }

        public string RightIconSource
        {
            get
            {
                return this.GetIcon(this.PoiRightType);
            }
        }

        public RoadModel Road { get; set; }

        public string TextualDescription
        {
            get
            {
                // Puts the translated label and a space in front of TitleText. For other InfoType
                // values TitleText is returned bare. A null TitleText with a prefix leaves just
                // the label and the space.
                if (this.IsStandard)
                {
                    return TranslationHelper.GetResource(TranslationKeys.TravelTime) + ' ' + this.TitleText;
                }
                else if (this.IsBorder)
                {
                    return TranslationHelper.GetResource(TranslationKeys.BorderWaitingTime) + ' ' + this.TitleText;
                }

                return this.TitleText;
            }
        }

        public string TitleText { get; set; }

        #endregion Properties

        #region Private methods

        private string GetIcon(string iconCode)
        {
            switch (iconCode)
            {
                case "ASt":
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.autobahn-aufahrt.svg";
                case "border":
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.autobahn-grenze.svg";
                case "Kn":
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.autobahn-kreuz.svg";
                case "airport":
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.airport-departure.svg";
                default:
                    return string.Empty;
            }
        }

        #endregion Private methods
    }
}
