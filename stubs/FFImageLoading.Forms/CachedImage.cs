// Stands in for FFImageLoading.Forms.CachedImage.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// Image that shows its <see cref="Image.Source"/> (an <see cref="Image"/>), with the loading
    /// options of a cached image.
    /// </summary>
    public class CachedImage : Image
    {
        /// <summary>Bindable <see cref="ErrorPlaceholder"/>.</summary>
        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        /// <summary>Bindable <see cref="DownsampleToViewSize"/>.</summary>
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        /// <summary>Bindable <see cref="CacheDuration"/>.</summary>
        public static readonly BindableProperty CacheDurationProperty =
            BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage));

        /// <summary>Image shown when the source cannot be loaded.</summary>
        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        /// <summary>Whether the image is decoded at the view's size.</summary>
        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        /// <summary>How long a downloaded image stays cached.</summary>
        public TimeSpan? CacheDuration
        {
            get => (TimeSpan?)GetValue(CacheDurationProperty);
            set => SetValue(CacheDurationProperty, value);
        }
    }
}
