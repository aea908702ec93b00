// Stands in for SkiaSharp.Views.Forms.SKCanvasView and SKPaintSurfaceEventArgs.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// View drawn by its <see cref="PaintSurface"/> handlers on a raster surface of the view's
    /// size, whenever it is invalidated or gets a new size.
    /// </summary>
    public class SKCanvasView : View
    {
        /// <summary>Raised to draw the view.</summary>
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>
        /// Draws the view again: raises <see cref="PaintSurface"/> on a new raster surface when
        /// the view has a size.
        /// </summary>
        public void InvalidateSurface()
        {
            var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
            if (info.Width <= 0 || info.Height <= 0)
                return;

            using var surface = SKSurface.Create(info);
            PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        }

        /// <inheritdoc />
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    /// <summary>
    /// Data of <see cref="SKCanvasView.PaintSurface"/>: the surface to draw on and its size.
    /// </summary>
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the data for drawing on <paramref name="surface"/>.
        /// </summary>
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        /// <summary>The surface to draw on.</summary>
        public SKSurface Surface { get; }

        /// <summary>Size and pixel format of the surface.</summary>
        public SKImageInfo Info { get; }
    }
}
