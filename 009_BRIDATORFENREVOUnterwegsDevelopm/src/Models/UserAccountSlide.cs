using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Models
{
    /// <summary>
    /// Slide type with no members of bridator own; everything comes from SlideBase.
    /// </summary>
    public class UserAccountSlide : SlideBase
    {
    }
}
