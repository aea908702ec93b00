/*
 * Base for slides such as WebCamCarouselItemModel, carrying only a name.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class SlideBase
    {
        public string Name { get; set; }
    }
}
