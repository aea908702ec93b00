/*
 * Converts Odo and Rodis webcam records into the shared WebCamModel using the same field mapping.
 * It links cameras at the same road and kilometer into groups, and copies one model's fields onto
 * another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using RodisWebCam = BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Rodis.Models.Trip.PointOfIntereset.WebCam;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class WebCamExtension
    {
        /// <summary>
        /// Null kilometers, size or coordinates become 0, so a real 0 cannot be told apart from a
        /// missing value.
        /// </summary>
        public static WebCamModel Convert(this WebCam webCam) => new WebCamModel
        {
            WcsId = webCam.WcsId,
            StreamUrl = webCam.UrlSinglescreen,
            ImageUrl = webCam.UrlCampic,
            Direction = webCam.DirectionTxt,
            Kilometers = webCam.Kilometers ?? 0,
            RoadExternalId = webCam.RoadId,
            Width = webCam.Width ?? 0,
            Height = webCam.Height ?? 0,
            Text = webCam.PositionTxt,
            Latitude = webCam.Wgs84Lat ?? 0,
            Longitude = webCam.Wgs84Lon ?? 0
        };

        /// <summary>
        /// Same mapping as the Odo overload, applied to the Rodis trip webcam type.
        /// </summary>
        public static WebCamModel Convert(this RodisWebCam webCam)
        {
            return new WebCamModel
            {
                WcsId = webCam.WcsId,
                StreamUrl = webCam.UrlSinglescreen,
                ImageUrl = webCam.UrlCampic,
                Direction = webCam.DirectionTxt,
                Kilometers = webCam.Kilometers ?? 0,
                RoadExternalId = webCam.RoadId,
                Width = webCam.Width ?? 0,
                Height = webCam.Height ?? 0,
                Text = webCam.PositionTxt,
                Latitude = webCam.Wgs84Lat ?? 0,
                Longitude = webCam.Wgs84Lon ?? 0
            };
        }

        public static void SetWebCamGroups(this IEnumerable<WebCamModel> webcams)
        {
            // The anonymous key compares road id and kilometers by value. For example, A(road 1,
            // km 5), B(1, 5) and C(1, 7) give A and B the group [A, B] and give C the group [C]. A
            // null input leaves everything unchanged.
            var webCamGroups = webcams?.GroupBy(x => new { x.RoadExternalId, x.Kilometers });
            if (webCamGroups == null)
            {
                return;
            }

            foreach (var webCamGroup in webCamGroups)
            {
                foreach (var webCam in webCamGroup)
                {
                    // Each member gets bridator own list copy of the same group contents.
                    webCam.WebCamGroup = webCamGroup.ToList();
                }
            }
        }

        /// <summary>
        /// Copies from the extended model into forUpdate, not the other way round. WebCamGroup is
        /// not copied, and a null target does nothing.
        /// </summary>
        public static void Update(this WebCamModel webCameraModel, WebCamModel forUpdate)
        {
            if (forUpdate == null)
            {
                return;
            }
            forUpdate.WcsId = webCameraModel.WcsId;
            forUpdate.StreamUrl = webCameraModel.StreamUrl;
            forUpdate.ImageUrl = webCameraModel.ImageUrl;
            forUpdate.Direction = webCameraModel.Direction;
            forUpdate.Kilometers = webCameraModel.Kilometers;
            forUpdate.RoadExternalId = webCameraModel.RoadExternalId;
            forUpdate.Width = webCameraModel.Width;
            forUpdate.Height = webCameraModel.Height;
            forUpdate.Text = webCameraModel.Text;
            forUpdate.Latitude = webCameraModel.Latitude;
            forUpdate.Longitude = webCameraModel.Longitude;
        }
    }
}
