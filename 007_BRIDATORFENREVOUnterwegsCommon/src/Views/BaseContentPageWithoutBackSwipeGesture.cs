namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    /// <summary>
    /// Base <see cref="BaseContentPage"/> class
    /// </summary>
    public class BaseContentPageWithoutBackSwipeGesture : BaseContentPage
    {
        /// <summary>
        /// Adds no setup of bridator own; all initialisation comes from BaseContentPage.
        /// </summary>
        public BaseContentPageWithoutBackSwipeGesture() : base()
        {
        }
    }
}
