/*
 * Holds a country's image and name with its webcams grouped into observable per-road lists.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.ObjectModel;


namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Models
{
	public class WebCamCountryModel
	{
		public string CountryImage { get; set; }
		public string CountryName { get; set; }
		public ObservableCollection<WebCamGroupedList> WebCamsByRoad { get; set; }
	}
}
