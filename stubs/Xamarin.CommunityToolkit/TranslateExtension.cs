// Stands in for Xamarin.CommunityToolkit.Extensions.TranslateExtension ({xct:Translate Key}).
using System;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Extensions
{
    /// <summary>
    /// Gives a one-way binding to the text of <see cref="Text"/> in
    /// <see cref="LocalizationResourceManager.Current"/>, so the target follows the culture.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        /// <summary>
        /// Resource key of the text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Binding on the manager's indexer for <see cref="Text"/>; works without a service provider.
        /// </summary>
        public BindingBase ProvideValue(IServiceProvider serviceProvider) =>
            new Binding($"[{Text}]", BindingMode.OneWay, source: LocalizationResourceManager.Current);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
