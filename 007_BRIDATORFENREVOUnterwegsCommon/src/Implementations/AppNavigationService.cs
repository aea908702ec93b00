/*
 * Opens an external maps app with directions between two points. The coordinate overload turns
 * four doubles into "lat, lon" strings and hands them to the address overload. The address
 * overload builds a URL with FormatMapStringAsync and passes it to the launcher. On iOS the user
 * first picks Apple Maps or Google Maps from an action sheet, and cancelling ends navigation
 * quietly. Blank addresses or missing coordinates raise BadLocationException to the caller
 * instead.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Exceptions;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <inheritdoc cref="IAppNavigationService"/>
    public class AppNavigationService : IAppNavigationService
    {
        private readonly ILauncher _launcher;
        private readonly ILogger _log;

        public AppNavigationService(ILauncher launcher, ILogger log)
        {
            _launcher = launcher;
            _log = log;
        }

        /// <inheritdoc cref="IAppNavigationService.StartNavigationAsync(string, string)"/>
        public async Task StartNavigationAsync(string sourceAddress, string destinationAddress)
        {
            // Blank addresses make FormatMapStringAsync throw BadLocationException, which
            // propagates from here; an empty result only comes from the iOS picker being
            // dismissed.
            var mapUrl = await FormatMapStringAsync(sourceAddress, destinationAddress);

            // An empty URL means the user made no map choice, so nothing is launched.
            if (string.IsNullOrWhiteSpace(mapUrl))
                return;

            await _launcher.OpenAsync(mapUrl);
        }

        /// <inheritdoc cref="IAppNavigationService.StartNavigationAsync(double?, double?, double?, double?)"/>
        public async Task StartNavigationAsync(double? sourceLatitude, double? sourceLongitude, double? destinationLatitude, double? destinationLongitude)
        {
            // GetValueOrDefault turns null into 0, so one test per value rejects both null and an
            // exact 0; a coordinate of exactly 0 therefore counts as missing.
            if (sourceLatitude.GetValueOrDefault() != 0 &&
               sourceLongitude.GetValueOrDefault() != 0 &&
               destinationLatitude.GetValueOrDefault() != 0 &&
               destinationLongitude.GetValueOrDefault() != 0)
            {
                // en-US with user overrides disabled keeps a dot as the decimal separator whatever
                // the device culture is; 48.2082 stays "48.2082" and not "48,2082", which would be
                // confused with the comma between latitude and longitude.
                var culture = new CultureInfo("en-US", false);
                // General format prints the number without a fixed count of decimals.
                var format = "G";
                var sourceLatitudeString = sourceLatitude.Value.ToString(format, culture);
                var sourceLongitudeString = sourceLongitude.Value.ToString(format, culture);
                var destinationLatitudeString = destinationLatitude.Value.ToString(format, culture);
                var destinationLongitudeString = destinationLongitude.Value.ToString(format, culture);

                // For example "48.2082, 16.3738"; the comma and space are percent-encoded later
                // when the query is built.
                var sourceAddress = $"{sourceLatitudeString}, {sourceLongitudeString}";
                var destinationAddress = $"{destinationLatitudeString}, {destinationLongitudeString}";

                await StartNavigationAsync(sourceAddress: sourceAddress, destinationAddress: destinationAddress);
            }
            else
            {
                // Reached when any of the four values is null or 0; the message includes all four
                // as given.
                throw new BadLocationException($"Some provided coordinates were null or 0. source coordinates:{sourceLatitude}, {sourceLongitude} ; destination coordinates: {destinationLatitude}, {destinationLongitude}");
            }
        }

        /// <summary>
        /// Returns an empty string when the iOS picker is cancelled, throws when either address is
        /// blank, and otherwise returns the platform's base URL plus the saddr/daddr query.
        /// </summary>
        private async Task<string> FormatMapStringAsync(string sourceAddress, string destinationAddress)
        {
            if (!string.IsNullOrWhiteSpace(sourceAddress)
               && !string.IsNullOrWhiteSpace(destinationAddress))
            {
                var mapUrl = string.Empty;

                // Only iOS asks which app to use; the chosen label is compared against the same
                // localized strings shown as buttons.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    string appleMaps = TranslationHelper.GetResource(TranslationKeys.AppleMaps);
                    string googleMaps = TranslationHelper.GetResource(TranslationKeys.GoogleMaps);

                    // DisplayActionSheet returns the tapped button's text, so the result is
                    // matched against the labels passed in; cancel or dismissal matches neither
                    // label.
                    var selectedMap = await Application.Current.MainPage.DisplayActionSheet(TranslationHelper.GetResource(TranslationKeys.ChooseAppToStartNavigation),
                                                                                             TranslationHelper.GetResource(TranslationKeys.Cancel),
                                                                                             null,
                                                                                             appleMaps,
                                                                                             googleMaps);
                    //Maps documentation: https://developer.apple.com/library/archive/featuredarticles/iPhoneURLScheme_Reference/MapLinks/MapLinks.html 
                    if (selectedMap == appleMaps)
                        mapUrl = $"maps://?";
                    //Google maps documentation: https://developers.google.com/maps/documentation/urls/ios-urlscheme
                    else if (selectedMap == googleMaps)
                        mapUrl = "https://maps.google.com/?";
                    else
                        return string.Empty;
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // Android always uses the Google Maps web URL and asks the user nothing.
                    mapUrl = "https://maps.google.com/?";
                }

                // Addresses are URL encoded, so characters such as spaces, commas, '&' and '#'
                // stay part of the address value.
                string q = $"saddr={Uri.EscapeDataString(sourceAddress)}&daddr={Uri.EscapeDataString(destinationAddress)}";

                return mapUrl + q;
            }
            // Thrown when either address is null, empty or whitespace, before any platform check
            // or user prompt.
            throw new BadLocationException($"The provided addresses for opening the map application were either null or empty. sourceAddress:{sourceAddress}, destinationAddress:{destinationAddress}");
        }
    }
}
