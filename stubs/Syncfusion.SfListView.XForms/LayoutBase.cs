// Stands in for Syncfusion.ListView.XForms' layout managers: LayoutBase, LinearLayout, GridLayout.
namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Arrangement of an <see cref="SfListView"/>'s items.
    /// </summary>
    public abstract class LayoutBase
    {
    }

    /// <summary>
    /// Items one below the other.
    /// </summary>
    public class LinearLayout : LayoutBase
    {
    }

    /// <summary>
    /// Items in rows of <see cref="SpanCount"/> columns.
    /// </summary>
    public class GridLayout : LayoutBase
    {
        /// <summary>Number of columns.</summary>
        public int SpanCount { get; set; } = 2;
    }
}
