/*
 * Region name strings built with nameof, so each equals its identifier;
 * RestAreaWebCamCarouselMapPageView, for example, yields exactly that text with no class prefix.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Constants
{
    public static class RegionNames
    {
        public const string FenrevoNews = nameof(FenrevoNews);
        public const string CloseBy = nameof(CloseBy);
        public const string Destination = nameof(Destination);
        public const string FavoritesCarousel = nameof(FavoritesCarousel);
        public const string RestAreaWebCamCarousel = nameof(RestAreaWebCamCarousel);
        public const string RestAreaWebCamCarouselMapPageView = nameof(RestAreaWebCamCarouselMapPageView);
        public const string RouteInformation = nameof(RouteInformation);
        public const string SoldProducts = nameof(SoldProducts);
        public const string TrafficMessages = nameof(TrafficMessages);
    }
}
