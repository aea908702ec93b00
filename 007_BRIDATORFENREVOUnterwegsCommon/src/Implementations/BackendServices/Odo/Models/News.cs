/*
 * Holds one news item from OdoService.GetNewsAsync. The setters are private, but the JsonProperty
 * attributes still let Newtonsoft.Json set them. A missing PublicationDate leaves
 * DateTime.MinValue.
 */
using Newtonsoft.Json;
using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.Odo.Models
{
    public class News
    {
        [JsonProperty("PublicationDate")]
        public DateTime PublicationDate { get; private set; }

        [JsonProperty("Teaser")]
        public string Teaser { get; private set; }

        [JsonProperty("Title")]
        public string Title { get; private set; }

        [JsonProperty("UrlImg")]
        public string UrlImg { get; private set; }

        [JsonProperty("UrlNews")]
        public string UrlNews { get; private set; }
    }
}
