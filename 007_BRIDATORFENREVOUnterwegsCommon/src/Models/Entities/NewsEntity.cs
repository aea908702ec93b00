/*
 * Holds one news item for the News table: publication date, title, teaser, and links to an image
 * and the full article.
 */
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Entities
{
    [Table("News")]
    public class NewsEntity : BaseEntity
    {
        public DateTime PublicationDate { get; set; }

        public string Teaser { get; set; }

        public string Title { get; set; }

        public string UrlImg { get; set; }

        public string UrlNews { get; set; }
    }
}
