/*
 * Lists the places from which a webcam display can be requested, including several details-page
 * variants.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public enum ShowWebCamOrigin
    {
        MainPage,
        WebCams,
        FavoriteWebCams,
        DetailsPage,
        DetailsPageRestAreas,
        MapPage,
        DetailsPageTraffic,
        DetailsPageConstructionSite
    }
}
