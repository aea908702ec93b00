/*
 * Triggers are numbered from 0 in declaration order, so LanguageChanged is 0 and the default
 * value; blank lines group related triggers but do not affect numbering. Inserting a member shifts
 * every later number, which matters wherever values are stored or compared as integers.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    public enum ApplicationStateTrigger
    {
        LanguageChanged,
        HomeBlocksChanged,
        ThemeChanged,
        HomeBlocksRefreshed,
        LocationChanged,
        AccessibilityChanged,
        LoginCiviChanged,
        LoginDiviChanged,

        WebCamerasFavoriteChanged,
        WebCamerasFavoriteRefreshed,

        WebCamerasStreetListRefreshed,

        DestinationsRefreshed,
        DestinationsChanged,

        HasElectricVehicleChanged,
        CloseByMapRefreshed,

        RoutesChanged,
        RoutesRefreshed,

        TollProductsRefreshed,
        TrafficCloseByRefreshed,
        Loading,
        Offline,
        Online,
        NetworkAvailable,
        NetworkNotAvailable,
        ActivateRouteNotifications,
        StopRoute,
        CloseTrip,
        ConfigureAndSave,
    }
}
