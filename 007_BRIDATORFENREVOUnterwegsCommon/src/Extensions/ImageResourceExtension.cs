using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    /// <summary>
    /// XAML markup extension that loads an embedded image by bridator resource name. The name can be
    /// given as the element content.
    /// </summary>
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // With no Source set, no image source is produced.
            if (Source == null)
                return null;

            // Resources are looked up in this assembly, so an image embedded in any other assembly
            // will not be found.
            var imageSource = ImageSource.FromResource(
                Source,
                typeof(ImageResourceExtension).GetTypeInfo().Assembly);

            return imageSource;
        }
    }
}
