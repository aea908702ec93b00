// Stands in for SkiaSharp.Extended.Svg.SKSvg; the SVG is read and drawn by the served Svg.Skia.
using System.IO;
using Svg;
using Svg.Model;

namespace SkiaSharp.Extended.Svg
{
    /// <summary>
    /// An SVG document turned into a SkiaSharp picture the size of the document's canvas.
    /// </summary>
    public class SKSvg
    {
        private readonly global::Svg.Skia.SKSvg _svg = new global::Svg.Skia.SKSvg();

        /// <summary>The drawing of the last loaded document; its CullRect is the document's canvas.</summary>
        public SKPicture Picture { get; private set; }

        /// <summary>
        /// Reads the SVG document in <paramref name="stream"/> and returns its drawing, clipped to
        /// the canvas its width/height (or view box) give, also when the document draws nothing.
        /// </summary>
        public SKPicture Load(Stream stream)
        {
            var document = SvgDocument.Open<SvgDocument>(stream);
            var size = SvgExtensions.GetDimensions(document);
            var canvasRect = SKRect.Create(size.Width, size.Height);
            var drawing = _svg.FromSvgDocument(document);

            using var recorder = new SKPictureRecorder();
            var canvas = recorder.BeginRecording(canvasRect);
            canvas.ClipRect(canvasRect);
            if (drawing != null)
                canvas.DrawPicture(drawing);
            Picture = recorder.EndRecording();
            return Picture;
        }
    }
}
