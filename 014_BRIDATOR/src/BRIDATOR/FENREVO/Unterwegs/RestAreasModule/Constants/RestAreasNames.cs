namespace BRIDATOR.FENREVO.Unterwegs.RestAreasModule.Constants
{
    /// <summary>
    /// Static class that contains names for view and regions.
    /// The names are used in BRIDATOR.FENREVO.Unterwegs.RestAreasModule.
    /// </summary>
    public static class RestAreasNames
    {
        /// <summary>
        /// Names that register and look up views and regions; renaming one requires changing every
        /// registration and navigation call using it together, since each value matches bridator
        /// constant name.
        /// </summary>
        public const string RestAreasCloseByView = "RestAreasCloseByView";
        public const string RestAreasStreetNavigationRegion = "RestAreasStreetNavigationRegion";
        public const string RestAreasStreetNavigationView = "RestAreasStreetNavigationView";
        public const string RestAreasStreetView = "RestAreasStreetView";
        public const string RestAreaCloseByRegion = "RestAreaCloseByRegion";
        public const string RestAreaStreetRegion = "RestAreaStreetRegion";
    }
}
