namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Constants shared by the modules.
    /// </summary>
    public static class SharedConstants
    {
        /// <summary>
        /// Id of the destination that stands for the current location.
        /// </summary>
        public const string CurrentLocationDestinationId = "CurrentLocation";
    }
}
