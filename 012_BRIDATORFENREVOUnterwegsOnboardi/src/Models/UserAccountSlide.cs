using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Models
{
    /// <summary>
    /// Has no members of bridator own; everything comes from SlideBase.
    /// </summary>
    public class UserAccountSlide : SlideBase
    {
    }
}
