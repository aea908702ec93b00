/*
 * Holds a road together with an observable list of its webcams.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using System.Collections.ObjectModel;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Models
{
	public class WebCamGroupedList
	{
		public WebCamGroupedList()
		{
			// Starts empty, so callers can add cams without assigning a collection first.
			Cams = new ObservableCollection<WebCamModel>();
		}

		public RoadModel Road { get; set; }
		public ObservableCollection<WebCamModel> Cams { get; set; }
	}
}
