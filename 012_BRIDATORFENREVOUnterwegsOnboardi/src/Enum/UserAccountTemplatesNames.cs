/*
 * Names the Webshop and WebcamFavorite account templates, matching the third step's slide names.
 */
namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Enum
{
    internal enum UserAccountTemplatesNames
    {
        Webshop,
        WebcamFavorite,
    }
}
