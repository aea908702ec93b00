using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// NewsModel class.
    /// </summary>
    /// <seealso cref="SlideBase" />
    public class NewsModel : SlideBase
    {
       /// <summary>
       /// Gets or sets the publication date.
       /// </summary>
       /// <value>The publication date.</value>
       public DateTime PublicationDate { get; set; }
       /// <summary>
       /// Gets or sets the teaser.
       /// </summary>
       /// <value>The teaser.</value>
       public string Teaser { get; set; }
       /// <summary>
       /// Gets or sets the title.
       /// </summary>
       /// <value>The title.</value>
       public string Title { get; set; }
       /// <summary>
       /// Gets or sets the URL image.
       /// </summary>
       /// <value>The URL image.</value>
       public string UrlImg { get; set; }
       /// <summary>
       /// Gets or sets the URL news.
       /// </summary>
       /// <value>The URL news.</value>
       public string UrlNews { get; set; }
    }
}
