/*
 * Stores a rest area in the RestAreas table and adds members used only for display. The
 * [NotMapped] members are not persisted: the commands are null after loading and must be assigned
 * before use, while CountryIcon and RoadIcon are computed from the linked Road through ImageHelper
 * on each read.
 */
using Prism.Commands;
using BRIDATOR.FENREVO.CommonLibraries.Database.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using System.ComponentModel.DataAnnotations.Schema;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    [Table("RestAreas")]
    public class RestAreaModel : BaseEntity, ILocationHolder
    {
        [NotMapped]
        public string CountryIcon
        {
            get
            {
                // With no Road loaded, Road?.CountryCode passes null to ImageHelper instead of
                // throwing; RoadIcon handles a missing Road the same way.
                return ImageHelper.GetFromCountryCode(Road?.CountryCode);
            }
        }
        public string Direction { get; set; }

        [NotMapped]
        public DelegateCommand FavoriteCommand { get; set; }

        [NotMapped]
        public DelegateCommand FeedbackCommand { get; set; }

        public int Height { get; set; }

        public decimal ImageHeight { get; set; }

        public string ImageUrl { get; set; }

        public decimal ImageWidth { get; set; }

        public bool IsFavorite { get; set; }

        public decimal Kilometers { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        [NotMapped]
        public DelegateCommand NavigateToNextCommand { get; set; }

        [NotMapped]
        public DelegateCommand NavigateToPreviousCommand { get; set; }

        public RoadModel Road { get; set; }

        [NotMapped]
        public string RoadIcon
        {
            get
            {
                return ImageHelper.GetFromRoadCode(Road?.RoadShortTxt);
            }
        }

        /// <summary>
        /// RoadId and Road are separate properties, and nothing here keeps them in step.
        /// </summary>
        public int RoadId { get; set; }

        /// <summary>
        /// ShowDetailsCommand takes a WebCamModel as its argument, unlike the parameterless
        /// commands above.
        /// </summary>
        [NotMapped]
        public DelegateCommand<WebCamModel> ShowDetailsCommand { get; set; }

        public string StreamUrl { get; set; }

        public string Text { get; set; }

        public string WcsId { get; set; }

        public int Width { get; set; }
    }
}
