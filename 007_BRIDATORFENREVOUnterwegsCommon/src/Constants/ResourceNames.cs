namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    /// <summary>
    /// FenrevoNews and CloseBy have the same string values as the matching members of RegionNames.
    /// They are still separate constants, but they compare equal as strings.
    /// </summary>
    public static class ResourceNames
    {
        public const string FenrevoNews = nameof(FenrevoNews);
        public const string CloseBy = nameof(CloseBy);
        public const string LocationAndDestination = nameof(LocationAndDestination);
        public const string MyWebcams = nameof(MyWebcams);
        public const string Products = nameof(Products);
        public const string Routes = nameof(Routes);
    }
}
