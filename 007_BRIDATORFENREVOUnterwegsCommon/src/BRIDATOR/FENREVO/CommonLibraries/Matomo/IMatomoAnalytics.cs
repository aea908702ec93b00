namespace BRIDATOR.FENREVO.CommonLibraries.Matomo
{
    /// <summary>
    /// Records page views and events for the Matomo analytics.
    /// </summary>
    public interface IMatomoAnalytics
    {
        /// <summary>
        /// Records a view of the page with the given title and url.
        /// </summary>
        void TrackPage(string title, string url);

        /// <summary>
        /// Records an event; name and value are optional.
        /// </summary>
        void TrackEvent(string category, string action, string name = null, int? value = null);
    }
}
