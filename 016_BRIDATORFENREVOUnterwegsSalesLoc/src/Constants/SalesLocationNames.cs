namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Constants
{
    /// <summary>
    /// Each value equals bridator constant's name, so region and view registrations must use these
    /// constants; a changed string breaks navigation lookups that match by text.
    /// </summary>
    public static class SalesLocationNames
    {
        public const string SalesLocationAddressSelectionRegion = "SalesLocationAddressSelectionRegion";
        public const string SalesLocationCloseByView = "SalesLocationCloseByView";
        public const string SalesLocationRegion = "SalesLocationRegion";
        public const string SalesLocationSearchView = "SalesLocationSearchView";
    }
}
