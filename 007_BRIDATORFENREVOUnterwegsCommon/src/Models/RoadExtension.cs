/*
 * Copies road data between the backend Odo Road type and the app's RoadModel. Convert builds a new
 * RoadModel from a Road, and Update overwrites an existing RoadModel from another one. Both assign
 * the same eighteen RoadModel members, so they stay consistent only when edited together.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public static class RoadExtension
    {
        /// <summary>
        /// A null road throws on the first member access. Direction1 and Direction2 are stored as
        /// DirectionFromTxt and DirectionToTxt.
        /// </summary>
        public static RoadModel Convert(this Road road)
        {
            // A null RoadId becomes the default value of the ExternalId type.
            return new RoadModel
            {
                ExternalId = road.RoadId ?? default,
                RoadTxt = road.RoadTxt,
                RoadShortTxt = road.RoadShortTxt,
                RoadLongTxt = road.RoadLongTxt,
                KmFrom = road.KmFrom,
                KmTo = road.KmTo,
                CountryCode = road.CountryCode,
                BackgroundColorSign = road.BackgroundColorSign,
                FontColorSign = road.FontColorSign,
                BorderColorSign = road.BorderColorSign,
                ShapeSign = road.ShapeSign,
                BackgroundColorAltSign = road.BackgroundColorAltSign,
                FontcolorAltSign = road.FontcolorAltSign,
                IsHighway = road.IsHighway,
                SortOrder = road.SortOrder,
                DirectionFromTxt = road.Direction1,
                DirectionToTxt = road.Direction2,
                ParentRoadId = road.ParentRoadId,
            };
        }

        /// <summary>
        /// The extended instance is the source and forUpdate is the target, so a.Update(b) writes
        /// a's values into b.
        /// </summary>
        public static void Update(this RoadModel road, RoadModel forUpdate)
        {
            // A null target is ignored without error. A null source throws only after this check
            // has passed.
            if (forUpdate is null) return;

            forUpdate.ExternalId = road.ExternalId;
            forUpdate.RoadTxt = road.RoadTxt;
            forUpdate.RoadShortTxt = road.RoadShortTxt;
            forUpdate.RoadLongTxt = road.RoadLongTxt;
            forUpdate.KmFrom = road.KmFrom;
            forUpdate.KmTo = road.KmTo;
            forUpdate.CountryCode = road.CountryCode;
            forUpdate.BackgroundColorSign = road.BackgroundColorSign;
            forUpdate.FontColorSign = road.FontColorSign;
            forUpdate.BorderColorSign = road.BorderColorSign;
            forUpdate.ShapeSign = road.ShapeSign;
            forUpdate.BackgroundColorAltSign = road.BackgroundColorAltSign;
            forUpdate.FontcolorAltSign = road.FontcolorAltSign;
            forUpdate.IsHighway = road.IsHighway;
            forUpdate.SortOrder = road.SortOrder;
            forUpdate.DirectionFromTxt = road.DirectionFromTxt;
            forUpdate.DirectionToTxt = road.DirectionToTxt;
            forUpdate.ParentRoadId = road.ParentRoadId;
        }
    }
}
