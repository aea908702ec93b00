/*
 * Renders destination map pins as PNG bytes: a filled circle in the destination's color with an
 * SVG icon drawn at half size in its center. Icons are embedded resources, loaded by manifest
 * resource name from the assembly that holds CommonHelper. When the path is not an SVG or its
 * resource is missing, the default pin icon is used instead. Finished pins go into a static
 * dictionary keyed by path and color. Every instance of the service shares this cache, so a pin is
 * rendered only once per key.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Service
{
    public class MapDrawingService : IMapDrawingService
    {
        /// <summary>
        /// Static cache of encoded PNG pins; entries are only added, never removed.
        /// </summary>
        private static Dictionary<(string iconPath, SKColor iconColor), byte[]> _icons = new Dictionary<(string iconPath, SKColor iconColor), byte[]>();
        private const string defaultIconPath = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.LocationPin.svg";

        public byte[] GetDestinationPinPicture(DestinationModel destinationModel, int desiredSize = 100)
        {
            // Destinations without an image source get no pin at all.
            if (string.IsNullOrWhiteSpace(destinationModel.ImageSource))
            {
                return null;
            }

            string iconPath = destinationModel.ImageSource;

            // A color that fails to parse falls back to light gray (220, 220, 220).
            var iconColor = SKColor.TryParse(destinationModel.IconColor, out var x) ? x : new SKColor(220, 220, 220);
            var keyValue = (iconPath, iconColor);

            // The lookup uses the original path, before any substitution with the default icon.
            if (_icons.ContainsKey(keyValue))
            {
                return _icons[keyValue];
            }

            if (!iconPath.Contains(".svg"))
            {
                iconPath = defaultIconPath;
            }

            // With the default size of 100, the icon is rasterized at 50×50.
            var iconWidth = desiredSize / 2;
            var iconHeight = desiredSize / 2;

            var svgIcon = SvgToPngToByteArray(iconPath, iconWidth, iconHeight);
            // A null result means the resource was not found, so rendering retries once with the
            // default icon.
            if (svgIcon == null)
            {
                iconPath = defaultIconPath;
                svgIcon = SvgToPngToByteArray(iconPath, iconWidth, iconHeight);
            }

            using (var iconBitmap = SKBitmap.Decode(svgIcon))
            using (var destinationBitmap = new SKBitmap(desiredSize, desiredSize, false))
            using (var canvas = new SKCanvas(destinationBitmap))
            {
                var pinPaint = new SKPaint
                {
                    IsAntialias = true,
                    Color = iconColor,
                    StrokeCap = SKStrokeCap.Round,
                };

                canvas.Clear(SKColors.Transparent);
                // A circle whose radius is half the size fills the whole square bitmap, so the
                // corners stay transparent.
                canvas.DrawCircle(desiredSize / 2f, desiredSize / 2f, desiredSize / 2f, pinPaint);
                // Offsets center the icon: for size 100 the icon is 50 wide, giving (50 - 25) = 25
                // on each axis.
                canvas.DrawBitmap(iconBitmap, (desiredSize / 2) - (iconWidth / 2), (desiredSize / 2) - (iconHeight / 2));
                canvas.Flush();
                canvas.Save();

                using (var destinationImage = SKImage.FromBitmap(destinationBitmap))
                {
                    var imageBytes = ToByteArray(destinationImage);
                    // The entry is stored under the path that was actually drawn, which is the
                    // default path after a substitution.
                    _icons.TryAdd((iconPath, iconColor), imageBytes);
                    return imageBytes;
                }
            }
        }

        /// <summary>
        /// The path is a manifest resource name, not a file path. A width or height of 0 keeps the
        /// SVG's own size on that axis.
        /// </summary>
        public byte[] SvgToPngToByteArray(string path, int desiredWidth = 0, int desiredHeight = 0)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return null;
            }

            var svg = new SKSvg();
            using (var stream = typeof(CommonHelper).GetTypeInfo().Assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                {
                    return null;
                }

                svg.Load(stream);
            }

            desiredWidth = desiredWidth > 0 ? desiredWidth : (int)svg.Picture.CullRect.Width;
            desiredHeight = desiredHeight > 0 ? desiredHeight : (int)svg.Picture.CullRect.Height;

            float scaleWidth, scaleHeight;
            // Scale factors map the picture's cull rectangle onto the target size; a 24×24 icon
            // drawn at 50×50 scales by about 2.08 on each axis.
            scaleWidth = desiredWidth / svg.Picture.CullRect.Width;
            scaleHeight = desiredHeight / svg.Picture.CullRect.Height;

            var matrix = SKMatrix.CreateScale(
                x: scaleWidth,
                y: scaleHeight
            );

            var scaledSvg = SKImage.FromPicture(svg.Picture, new SKSizeI(desiredWidth, desiredHeight), matrix);
            try
            {
                return ToByteArray(scaledSvg);
            }
            finally
            {
                // The scaled image is disposed even if encoding throws, and only after its bytes
                // have been copied out.
                scaledSvg?.Dispose();
            }
        }

        /// <summary>
        /// Encodes as PNG and copies the encoded data through a memory stream into a new array.
        /// </summary>
        private static byte[] ToByteArray(SKImage image)
        {
            using (var pngData = image.Encode(SKEncodedImageFormat.Png, 100))
            {
                var stream = new MemoryStream();
                pngData.SaveTo(stream);
                stream.Seek(0, SeekOrigin.Begin);

                return stream.ToArray();
            }
        }
    }
}
