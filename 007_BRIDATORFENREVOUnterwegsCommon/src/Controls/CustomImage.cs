/*
 * Shows an SVG icon from an embedded resource or a file, and recolours it by setting the
 * SvgCachedImage ReplaceStringMap so that one fill and stroke colour is swapped for NewColor.
 * Changes from the setters or from bindings reach OnPropertyChanged. A change of IconSource
 * reloads Source and rebuilds the map, and a change of OldColor or NewColor rebuilds the map only.
 * When OldColor is empty, the colour to replace is read from the SVG text with regular
 * expressions. A CustomImageReloadEvent re-assigns the map, and the finalizer drops that
 * subscription on Android.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Reflection;
using FFImageLoading.Svg.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using Prism.Events;
using Prism.Ioc;
using StringComparer = System.StringComparer;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public class CustomImage : SvgCachedImage
    {
        /// <summary>
        /// Both services are resolved from the Prism container when each instance is created, so
        /// the container must already be set up before any CustomImage is constructed.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = ContainerLocator.Container.Resolve<IEventAggregator>();
        private readonly ILoggerProxy _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
        /// <summary>
        /// Kept so that the finalizer can unsubscribe this instance from CustomImageReloadEvent.
        /// </summary>
        private readonly SubscriptionToken _reloadImageToken;

        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(string), typeof(CustomImage), null, BindingMode.OneWay);

        /// <summary>
        /// The property is registered under the name IsNewColorInPath, not under this field's name.
        /// </summary>
        public static readonly BindableProperty IsColorInPathProperty =
            BindableProperty.Create(nameof(IsNewColorInPath), typeof(bool), typeof(CustomImage), null, BindingMode.OneWay);

        public static readonly BindableProperty NewColorProperty =
            BindableProperty.Create(nameof(NewColor), typeof(Color), typeof(CustomImage), null, BindingMode.OneWay);

        public static readonly BindableProperty OldColorProperty =
            BindableProperty.Create(nameof(OldColor), typeof(string), typeof(CustomImage), null, BindingMode.OneWay);

        private static readonly Assembly _assembly = typeof(CustomImage).GetTypeInfo().Assembly;
        /// <summary>
        /// Embedded SVG that is set as ErrorPlaceholder in the constructor and shown when loading
        /// fails.
        /// </summary>
        private static readonly string _fallbackImage = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.LocationPin.svg";
        /// <summary>
        /// Read once per process, and GetColorOfSVG checks icon names against it, ignoring case,
        /// before it opens a stream.
        /// </summary>
        private static readonly string[] _resourceNames = _assembly.GetManifestResourceNames();

        public CustomImage()
        {
            _reloadImageToken = _eventAggregator.GetEvent<CustomImageReloadEvent>().Subscribe(() =>
            {
                // Only images that already have a recolouring map are touched.
                if (NewColor != default && !string.IsNullOrWhiteSpace(IconSource) && ReplaceStringMap != null)
                {
                    // Building a new dictionary with the same entries gives ReplaceStringMap a
                    // different reference, so the existing recolouring is set on the image again.
                    ReplaceStringMap = new Dictionary<string, string>(ReplaceStringMap);
                }
            });

            ErrorPlaceholder = GetImageSource(_fallbackImage);
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set
            {
                // When the value is unchanged the setter returns early, so nothing is reloaded and
                // the map is not rebuilt; the other setters behave the same way.
                if (string.Equals(IconSource, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(IconSourceProperty, value);

                OnPropertyChanged();
            }
        }

        public bool IsNewColorInPath
        {
            get => (bool)GetValue(IsColorInPathProperty);
            set
            {
                if (IsNewColorInPath == value)
                {
                    return;
                }

                SetValue(IsColorInPathProperty, value);
                OnPropertyChanged();
            }
        }

        public Color NewColor
        {
            get => (Color)GetValue(NewColorProperty);
            set
            {
                if (NewColor == value)
                {
                    return;
                }

                SetValue(NewColorProperty, value);
                OnPropertyChanged();
            }
        }

        public string OldColor
        {
            get => (string)GetValue(OldColorProperty);
            set
            {
                if (string.Equals(OldColor, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(OldColorProperty, value);
                OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The change is handled by property name, so a value set through a binding is handled
            // as well as one set through the setters.
            base.OnPropertyChanged(propertyName);

            if ((propertyName == OldColorProperty.PropertyName)
                || (propertyName == NewColorProperty.PropertyName))
            {
                SetStringMap();
                return;
            }

            if (propertyName == IconSourceProperty.PropertyName)
            {
                // Clearing IconSource keeps the current Source and the current map.
                if (IconSource == null)
                {
                    return;
                }

                try
                {
                    Source = GetImageSource(IconSource);
                    DownsampleToViewSize = true;
                    // The map is rebuilt after the new Source is set, because the old colour may
                    // now have to be read from the new SVG.
                    SetStringMap();
                }
                catch (Exception e)
                {
                    _logger.Error(e.Message, e);
                }
            }
        }

        private string GetColorOfSVG()
        {
            string color = OldColor;

            if (IconSource != null)
            {
                try
                {
                    var resourceID = GetResourceName(IconSource);
                    // An icon that is not embedded cannot be inspected, so OldColor is returned
                    // unchanged.
                    if (!_resourceNames.Contains(resourceID, StringComparer.OrdinalIgnoreCase))
                    {
                        return color;
                    }

                    using var stream = _assembly.GetManifestResourceStream(resourceID);

                    if (stream == null)
                    {
                        _logger.Warn("Resource {0} is not found", resourceID);
                        return color;
                    }

                    using var reader = new StreamReader(stream);

                    var content = reader.ReadToEnd();

                    // The fill of the first rect element is used first; IsNewColorInPath, or an
                    // SVG without a rect, switches to the first path element.
                    var rect = GetMatch(content, "<rect(.+?)>");
                    if (IsNewColorInPath || string.IsNullOrEmpty(rect))
                    {
                        rect = GetMatch(content, "<path(.+?)>");
                    }

                    // For example, <path d="M0 0" fill="#FF0000"/> gives the captured text ' d="M0
                    // 0" fill="#FF0000"/', then '"#FF0000"', and after trimming, #FF0000.
                    color = GetMatch(rect, "fill=(.+?)/")?.Trim(' ', '"');
                }
                catch (Exception e)
                {
                    _logger.Error(e.Message, e);
                }
            }

            return color;
        }

        private ImageSource GetImageSource(string iconSource)
        {
            var resourceName = GetResourceName(iconSource);

            var color = ImageHelper.GetResource(resourceName)?.AsImageSource();

            // When ImageHelper finds no resource, the image is loaded as a file using the
            // IconSource property.
            return color ?? ImageHelper.ImageSourceFromFile(IconSource);
        }

        private string GetMatch(string input, string pattern)
        {
            if (input == null)
            {
                return null;
            }

            var match = Regex.Match(input, pattern, RegexOptions.None, TimeSpan.FromMilliseconds(500));

            // A failed match has length 0 and gives null; otherwise the first capture group is
            // returned.
            return match.Length > 1 ? match.Groups[1].Value : null;
        }

        private string GetResourceName(string imageSource)
        {
            if (imageSource == null)
            {
                return null;
            }

            // The string becomes a FileImageSource through the implicit conversion, and its File
            // path is taken.
            var iconSource = ((FileImageSource)imageSource)?.File;

            var filename = GetMatch(iconSource, @"//(.+?)\?");

            return !string.IsNullOrEmpty(filename) ? filename : iconSource;
        }

        private void SetStringMap()
        {
            // An explicit OldColor wins; otherwise the colour is read from the SVG.
            var oldColor = string.IsNullOrEmpty(OldColor) && !string.IsNullOrEmpty(IconSource)
                ? GetColorOfSVG()
                : OldColor;

            // Without an icon, a colour to replace, or a NewColor other than default, the previous
            // map is left in place.
            if (string.IsNullOrEmpty(IconSource) || string.IsNullOrEmpty(oldColor) || NewColor == default)
            {
                return;
            }

            // The keys are literal text including the quotes. With old colour #000000 and NewColor
            // red, fill="#000000" becomes fill="#FFFF0000", since ToHex writes alpha first.
            var stringMap = new Dictionary<string, string>
            {
                {$"fill=\"{oldColor}\"", $"fill=\"{NewColor.ToHex()}\""},
                {$"stroke=\"{oldColor}\"", $"stroke=\"{NewColor.ToHex()}\""}
            };

            ReplaceStringMap = stringMap;
        }

        ~CustomImage()
        {
            // The subscription is removed only on Android; on other platforms it stays.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                _eventAggregator.GetEvent<CustomImageReloadEvent>().Unsubscribe(_reloadImageToken);
            }
        }
    }
}
