/*
 * State machine names as const strings from nameof; Routes yields "Routes", the same text as
 * ResourceNames.Routes, so the two compare equal though they are separate constants.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    public static class StateMachineNames
    {
        public const string CloseByMap = nameof(CloseByMap);
        public const string Destinations = nameof(Destinations);
        public const string Main = nameof(Main);
        public const string Routes = nameof(Routes);
        public const string TollProducts = nameof(TollProducts);
        public const string TrafficCloseBy = nameof(TrafficCloseBy);
        public const string WebcamFavorite = nameof(WebcamFavorite);
        public const string WebcamStreets = nameof(WebcamStreets);
    }
}
