/*
 * Copies news items from the server shape into either the app model or the entity, and from the
 * entity back to the model; the same five fields pass through unchanged. Only Convert returns null
 * for null input.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    using Implementations.BackendServices.Odo.Models;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities;

    public static class NewsExtensions
    {
        public static NewsModel Convert(this News news)
        {
            if (news == null)
            {
                return null;
            }
            return new NewsModel
            {
                PublicationDate = news.PublicationDate,
                Teaser = news.Teaser,
                Title = news.Title,
                UrlImg = news.UrlImg,
                UrlNews = news.UrlNews
            };
        }

        /// <summary>
        /// Unlike Convert, there is no null check before the fields are read.
        /// </summary>
        public static NewsEntity ConvertToEntity(this News news)
        {
            return new NewsEntity
            {
                PublicationDate = news.PublicationDate,
                Teaser = news.Teaser,
                Title = news.Title,
                UrlImg = news.UrlImg,
                UrlNews = news.UrlNews
            };
        }

        /// <summary>
        /// No null check here either.
        /// </summary>
        public static NewsModel ConvertToModel(this NewsEntity news)
        {
            return new NewsModel
            {
                PublicationDate = news.PublicationDate,
                Teaser = news.Teaser,
                Title = news.Title,
                UrlImg = news.UrlImg,
                UrlNews = news.UrlNews
            };
        }
    }
}
