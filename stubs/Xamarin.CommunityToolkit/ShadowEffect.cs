// Stands in for Xamarin.CommunityToolkit.Effects.ShadowEffect's attached properties.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Attached properties describing the shadow drawn behind an element.
    /// </summary>
    public static class ShadowEffect
    {
        /// <summary>Shadow colour.</summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(ShadowEffect), Color.Default);

        /// <summary>Shadow opacity, 0 to 1.</summary>
        public static readonly BindableProperty OpacityProperty =
            BindableProperty.CreateAttached("Opacity", typeof(double), typeof(ShadowEffect), -1d);

        /// <summary>Horizontal shadow offset.</summary>
        public static readonly BindableProperty OffsetXProperty =
            BindableProperty.CreateAttached("OffsetX", typeof(double), typeof(ShadowEffect), 0d);

        /// <summary>Vertical shadow offset.</summary>
        public static readonly BindableProperty OffsetYProperty =
            BindableProperty.CreateAttached("OffsetY", typeof(double), typeof(ShadowEffect), 0d);

        /// <summary>Blur radius of the shadow.</summary>
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.CreateAttached("Radius", typeof(double), typeof(ShadowEffect), -1d);

        /// <summary>Gets the shadow colour.</summary>
        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);

        /// <summary>Sets the shadow colour.</summary>
        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);

        /// <summary>Gets the shadow opacity.</summary>
        public static double GetOpacity(BindableObject view) => (double)view.GetValue(OpacityProperty);

        /// <summary>Sets the shadow opacity.</summary>
        public static void SetOpacity(BindableObject view, double value) => view.SetValue(OpacityProperty, value);

        /// <summary>Gets the horizontal offset.</summary>
        public static double GetOffsetX(BindableObject view) => (double)view.GetValue(OffsetXProperty);

        /// <summary>Sets the horizontal offset.</summary>
        public static void SetOffsetX(BindableObject view, double value) => view.SetValue(OffsetXProperty, value);

        /// <summary>Gets the vertical offset.</summary>
        public static double GetOffsetY(BindableObject view) => (double)view.GetValue(OffsetYProperty);

        /// <summary>Sets the vertical offset.</summary>
        public static void SetOffsetY(BindableObject view, double value) => view.SetValue(OffsetYProperty, value);

        /// <summary>Gets the blur radius.</summary>
        public static double GetRadius(BindableObject view) => (double)view.GetValue(RadiusProperty);

        /// <summary>Sets the blur radius.</summary>
        public static void SetRadius(BindableObject view, double value) => view.SetValue(RadiusProperty, value);
    }
}
