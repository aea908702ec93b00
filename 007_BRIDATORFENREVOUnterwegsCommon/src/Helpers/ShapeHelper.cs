using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Point lists for the road sign shapes.
    /// </summary>
    public static class ShapeHelper
    {
        /// <summary>
        /// The six corners of a hexagon with pointed left and right ends that fills a box of the
        /// given height and width.
        /// </summary>
        public static PointCollection CalculateHexagonPoints(double height, double width)
        {
            var tip = height / 2;

            return new PointCollection
            {
                new Point(0, height / 2),
                new Point(tip, 0),
                new Point(width - tip, 0),
                new Point(width, height / 2),
                new Point(width - tip, height),
                new Point(tip, height)
            };
        }
    }
}
