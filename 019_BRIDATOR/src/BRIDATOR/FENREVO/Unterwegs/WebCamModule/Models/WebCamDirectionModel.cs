/*
 * Pairs a webcam with a flag for its selection state.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Models
{
	public class WebCamDirectionModel
	{
		public WebCamModel WebCam { get; set; }
		public bool IsSelected { get; set; }
	}
}
