/*
 * Holds one web camera record stored in the WebCameras table and keyed by WcsId, with its road
 * link, position, size, and image and stream URLs. Members marked NotMapped are computed or
 * UI-only and stay out of the table. The two icon paths come from the linked Road, so ImageHelper
 * gets null when Road is unset.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Prism.Commands;
using Syncfusion.DataSource.Extensions;

#nullable enable
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models {
    [Description("Web cameras")]
    [Table("WebCameras")]
    public class WebCamModel: ILocationHolder, INotifyPropertyChanged {

        /// <summary>
        /// Computed on every read from Road's country code, so it follows the current Road
        /// instance.
        /// </summary>
        [NotMapped]
        public string CountryIcon => ImageHelper.GetFromCountryCode(Road?.CountryCode);
        public string Direction { get; set; }

        [NotMapped]
        public string HeaderText { get; set; }

        public int Height { get; set; }
        public decimal ImageHeight { get; set; }

        public string ImageUrl { get; set; }
        public decimal ImageWidth { get; set; }
        public bool IsFavorite { get; set; }
        public decimal Kilometers { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public RoadModel? Road { get; set; }
        public int? RoadExternalId { get; set; }
        [NotMapped]
        public string RoadIcon => ImageHelper.GetFromRoadCode(Road?.RoadShortTxt);

        /// <summary>
        /// Takes a camera as its parameter, so one command can serve every item in a list.
        /// </summary>
        [NotMapped]
        public DelegateCommand<WebCamModel>? ShowDetailsCommand { get; set; }
        public string StreamUrl { get; set; }
        public string Text { get; set; }

        /// <summary>
        /// WcsId is the table key, so each camera needs bridator own unique, non-null value.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        public string WcsId { get; set; }

        /// <summary>
        /// UI-only grouping of related cameras, never persisted.
        /// </summary>
        [NotMapped]
        public IList<WebCamModel>? WebCamGroup { get; set; }

        public int Width { get; set; }

        public event PropertyChangedEventHandler? PropertyChanged;
    }
}
