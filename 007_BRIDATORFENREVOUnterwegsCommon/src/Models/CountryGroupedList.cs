using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// Class for Syncfuion ListView Grouping.
    /// Using as data source.
    /// </summary>
    public class CountryGroupedList<T> : List<T>
    {
        /// <summary>
        /// The base constructor copies items into this list. A null items throws
        /// ArgumentNullException.
        /// </summary>
        public CountryGroupedList(string country, string countryImageUrl, List<T> items) : base(items)
        {
            Country = country;
            CountryImageUrl = countryImageUrl;
        }

        public string Country { get; set; }
        public string CountryImageUrl { get; set; }
    }
}
