/*
 * Gathers fixed external web addresses, video embed addresses and link fragments as const strings,
 * each compiled into its callers. The three shop entries at the end are parameter text rather than
 * addresses.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    public static class UrlConstants
    {
        public const string AccessibilityDeclaration = "https://www.motorway-operator.example/barrierefreiheit-app";

        /// <summary>
        /// AppleMapsBaseLink and GoogleMapsBaseLink both end in a question mark, so text appended
        /// directly after them becomes the query string with no extra separator.
        /// </summary>
        public const string AppleMapsBaseLink = "maps://?";
        public const string BreakdownInTunnelVideoEmbed = "https://www.youtube.com/embed/GlaJOUKxigk";
        public const string DominoOoeLink = "https://www.domino-ooe.at/";
        public const string DominoProjectLink = "https://www.domino-maas.at/de/projekt-domino";

        public const string EmergencyInTunnelVideoEmbed = "https://www.youtube.com/embed/vvKgEEgj6-Y";
        public const string EmergencyLaneVideoEmbed = "https://www.youtube.com/embed/ZoNUsfD1OEg";

        public const string FeedbackForm = "https://forms.office.com/e/VLhGSBnQCk";

        public const string GoogleMapsBaseLink = "https://maps.google.com/?";

        public const string MainShopLink = "https://shop.motorway-operator.example";
        public const string MautCalculator = "https://tollcalculator.motorway-operator.example/mautkalkulator/";
        public const string Mission11Link = "https://mission11.at/";

        public const string Nahallo = "https://www.nahallo.at";
        public const string NahalloVideoEmbed = "https://www.youtube.com/embed/vL3IbnzBwzQ";

        /// <summary>
        /// Two per-platform values paired with SystemSpecificShopParameterName below; none of the
        /// three holds an address on its own.
        /// </summary>
        public const string ShopParameterAndroid = "unterwegsandroid";
        public const string ShopParameterIOS = "unterwegsios";
        public const string SystemSpecificShopParameterName = "partner";
    }
}
