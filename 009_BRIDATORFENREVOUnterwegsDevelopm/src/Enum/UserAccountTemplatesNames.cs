/*
 * Internal enum with two template names, Webshop and WebcamFavorite.
 */
namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Enum
{
    internal enum UserAccountTemplatesNames
    {
        Webshop,

        WebcamFavorite
    }
}
