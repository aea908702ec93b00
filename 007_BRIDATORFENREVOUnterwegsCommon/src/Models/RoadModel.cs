/*
 * Stores a road in the Roads table with its sign colours and shape, texts, kilometre range and
 * parent link. IsZubringer is derived from ParentRoadId and ExternalId and is not stored. Equals
 * and GetHashCode cover the same set of fields, so two RoadModel values that compare equal also
 * hash alike, as dictionaries and sets require.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    [Table("Roads")]
    public class RoadModel : BaseEntity
    {
        public string BackgroundColorAltSign { get; set; }

        /// <summary>
        /// Road-background-signing, hex color
        /// </summary>
        public string BackgroundColorSign { get; set; }

        public string BorderColorSign { get; set; }

        public string CountryCode { get; set; }

        public string DirectionFromTxt { get; set; }

        public string DirectionToTxt { get; set; }

        public int ExternalId { get; set; }

        public string FontcolorAltSign { get; set; }

        /// <summary>
        /// Road-font-color, hex color
        /// </summary>
        public string FontColorSign { get; set; }

        public bool IsHighway { get; set; }

        public bool IsZubringer
        {
            get
            {
                // True only when ParentRoadId is set, is not 0 and differs from ExternalId.
                // Example: ExternalId 12 with ParentRoadId 5 gives true, while a ParentRoadId of
                // 12, 0 or null gives false.
                return ParentRoadId != null && ParentRoadId != 0 && ExternalId != ParentRoadId;
            }
        }

        public decimal? KmFrom { get; set; }
        public decimal? KmTo { get; set; }

        /// <summary>
        /// This road belongs to the given Parent-Road, e.g.used for building road-groups
        /// </summary>
        public int? ParentRoadId { get; set; }

        public string RoadLongTxt { get; set; }

        public string RoadShortTxt { get; set; }

        public string RoadTxt { get; set; }

        public string ShapeSign { get; set; }

        public string SortOrder { get; set; }

        /// <summary>
        /// Equality covers Id and every stored property except DirectionFromTxt and DirectionToTxt,
        /// so roads that differ only in those texts compare equal. The nullable KmFrom, KmTo and
        /// ParentRoadId match when both sides are null.
        /// </summary>
        public override bool Equals(object obj)
        {
            var model = obj as RoadModel;
            return model != null &&
                Id == model.Id &&
                BackgroundColorAltSign == model.BackgroundColorAltSign &&
                BackgroundColorSign == model.BackgroundColorSign &&
                BorderColorSign == model.BorderColorSign &&
                CountryCode == model.CountryCode &&
                ExternalId == model.ExternalId &&
                FontcolorAltSign == model.FontcolorAltSign &&
                FontColorSign == model.FontColorSign &&
                IsHighway == model.IsHighway &&
                KmFrom == model.KmFrom &&
                KmTo == model.KmTo &&
                ParentRoadId == model.ParentRoadId &&
                RoadLongTxt == model.RoadLongTxt &&
                RoadShortTxt == model.RoadShortTxt &&
                RoadTxt == model.RoadTxt &&
                ShapeSign == model.ShapeSign &&
                SortOrder == model.SortOrder;
        }

        public override int GetHashCode()
        {
            // Fields are added in the same order that Equals checks them. All of them are mutable,
            // so changing one after the road has been placed in a hash-based collection changes
            // its hash and the entry can no longer be found. System.HashCode is seeded per
            // process, so the result must not be stored.
            var hashCode = new System.HashCode();
            hashCode.Add(Id);
            hashCode.Add(BackgroundColorAltSign);
            hashCode.Add(BackgroundColorSign);
            hashCode.Add(BorderColorSign);
            hashCode.Add(CountryCode);
            hashCode.Add(ExternalId);
            hashCode.Add(FontcolorAltSign);
            hashCode.Add(FontColorSign);
            hashCode.Add(IsHighway);
            hashCode.Add(KmFrom);
            hashCode.Add(KmTo);
            hashCode.Add(ParentRoadId);
            hashCode.Add(RoadLongTxt);
            hashCode.Add(RoadShortTxt);
            hashCode.Add(RoadTxt);
            hashCode.Add(ShapeSign);
            hashCode.Add(SortOrder);
            return hashCode.ToHashCode();
        }
    }
}
