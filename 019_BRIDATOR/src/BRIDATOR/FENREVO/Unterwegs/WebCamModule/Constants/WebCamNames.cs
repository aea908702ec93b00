namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Constants
{
    /// <summary>
    /// Each value equals bridator member name; views registered for Prism navigation without an explicit
    /// name use their class name, so renaming a view class breaks these keys.
    /// </summary>
    public static class WebCamNames
    {
        public const string WebCamCloseByView = "WebCamCloseByView";
        public const string WebCamFavoritesView = "WebCamFavoritesView";
        /// <summary>
        /// Region names must match the region names set in the page markup.
        /// </summary>
        public const string WebCamRegion = "WebCamRegion";
        public const string WebCamRoutesView = "WebCamRoutesView";
        public const string WebCamStreetNavigationRegion = "WebCamStreetNavigationRegion";
        public const string WebCamStreetNavigationView = "WebCamStreetNavigationView";
        public const string WebCamFavoriteRegion = "WebCamFavoriteRegion";
        public const string WebCamCloseByRegion = "WebCamCloseByRegion";
        public const string WebCamStreetRegion = "WebCamStreetRegion";
    }
}
