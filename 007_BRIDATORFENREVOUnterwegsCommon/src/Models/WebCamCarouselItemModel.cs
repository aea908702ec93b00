/*
 * A carousel slide holding up to four webcams; each IsCamNExists flag is true only while the
 * matching Cam slot is set.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class WebCamCarouselItemModel : SlideBase
    {
        public WebCamModel Cam1 { get; set; }

        public WebCamModel Cam2 { get; set; }

        public WebCamModel Cam3 { get; set; }

        public WebCamModel Cam4 { get; set; }

        public bool IsCam1Exists => this.Cam1 != null;

        public bool IsCam2Exists => this.Cam2 != null;

        public bool IsCam3Exists => this.Cam3 != null;

        public bool IsCam4Exists => this.Cam4 != null;
    }
}
