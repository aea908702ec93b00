/*
 * Groups string constants whose values equal their own member names.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Constants
{
    public static class DirectionNames
    {
        /// <summary>
        /// Renaming this field also changes its string value, since nameof supplies it.
        /// </summary>
        public const string WebCamCarousel = nameof(WebCamCarousel);
    }
}
