/*
 * Chooses the template for each traffic list item by its runtime type. Traffic messages are split
 * on IsTotalClosure and construction sites on AnnouncementText, junctions and tiles get fixed
 * templates, and any other item gets null.
 */
using Xamarin.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule
{
    public class TrafficTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ConstructionSiteTemplate { get; set; }
        public DataTemplate ConstructionSiteTemplateFuture { get; set; }

        public DataTemplate JunctionTemplate { get; set; }

        public DataTemplate TrafficMessageTemplate { get; set; }

        public DataTemplate TrafficMessageTotalClosureTemplate { get; set; }

        public DataTemplate EmptyDirectionTemplate { get; set; }

        protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
        {
            // A construction site whose AnnouncementText is null, empty or whitespace uses
            // ConstructionSiteTemplate, while any visible text selects
            // ConstructionSiteTemplateFuture.
            return item switch
                   {
                       TrafficModel trafficModel => trafficModel.IsTotalClosure? TrafficMessageTotalClosureTemplate : TrafficMessageTemplate,
                       ConstructionSiteModel construction=> string.IsNullOrWhiteSpace(construction.AnnouncementText)? ConstructionSiteTemplate : ConstructionSiteTemplateFuture,
                       JunctionModel => JunctionTemplate,
                       TileModel => EmptyDirectionTemplate,
                       _ => null
                   };
        }
    }
}
