// Stands in for SkiaSharp.Views.Forms.Extensions (Xamarin.Forms to SkiaSharp conversions).
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    /// <summary>
    /// Conversions from Xamarin.Forms types to SkiaSharp types.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The SkiaSharp colour of <paramref name="color"/>.
        /// </summary>
        public static SKColor ToSKColor(this Color color) =>
            new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
