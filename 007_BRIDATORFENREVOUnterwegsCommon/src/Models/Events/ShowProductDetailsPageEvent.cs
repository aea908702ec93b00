/*
 * Prism event carrying a product model and a show flag that defaults to true, both fixed once in
 * the constructor.
 */
using Prism.Events;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models.Events
{
    public class ShowProductDetailsPageEventParams
    {
        public ShowProductDetailsPageEventParams(ProductModel model, bool show = true)
        {
            Model = model;
            Show = show;
        }

        public ProductModel Model { get; }

        public bool Show { get; }
    }

    public class ShowProductPageContentEvent : PubSubEvent<ShowProductDetailsPageEventParams>
    {
    }
}
