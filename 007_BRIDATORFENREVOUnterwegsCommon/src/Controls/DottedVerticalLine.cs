using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Vertical line between the junctions of a road.
    /// </summary>
    public class DottedVerticalLine : ContentView
    {
        /// <summary>
        /// Builds the line.
        /// </summary>
        public DottedVerticalLine()
        {
            Content = new BoxView { WidthRequest = 1, VerticalOptions = LayoutOptions.FillAndExpand };
        }
    }
}
