namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Keys of styles that code looks up by name.
    /// </summary>
    public static class Styles
    {
        /// <summary>
        /// Row style of an address suggestion.
        /// </summary>
        public const string ListItemAutocomplete = nameof(ListItemAutocomplete);

        /// <summary>
        /// Row style of a recently used address.
        /// </summary>
        public const string ListItemLastAddress = nameof(ListItemLastAddress);
    }
}
