using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions
{
    public class ThemeColorBindingExtension : IMarkupExtension<BindingBase>
    {
        public ThemeColor ThemeColor { get; set; }

        /// <summary>
        /// The untyped ProvideValue routes through the typed one, so XAML gets the same binding
        /// either way.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
            => (this as IMarkupExtension<BindingBase>).ProvideValue(serviceProvider);

        /// <summary>
        /// Delegates to AppThemeBindingExtension so the colour follows the phone's light or dark
        /// theme. When no Default is set, Light is used as the fallback.
        /// </summary>
        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider) =>
            (BindingBase)new AppThemeBindingExtension
            {
                Default = ThemeColor.Default ?? ThemeColor.Light,
                Light = ThemeColor.Light,
                Dark = ThemeColor.Dark
            }.ProvideValue(serviceProvider ?? new ColorTargetProvider());

        /// <summary>
        /// Stands in for the XAML parser's provider when views built in code call the extension
        /// with none: a theme colour always targets a Color property.
        /// </summary>
        private sealed class ColorTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public object TargetObject => null;

            public object TargetProperty => VisualElement.BackgroundColorProperty;

            public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
