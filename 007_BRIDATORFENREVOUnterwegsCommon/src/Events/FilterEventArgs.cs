using System;
using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Events
{
    /// <summary>
    /// Holds the chosen filter item together with the group it belongs to, so handlers can act on
    /// bridator siblings as well.
    /// </summary>
    public class FilterEventArgs : EventArgs
    {
        public FilterEventArgs(FilterItemModel filterItemModel, IList<FilterItemModel> filterItemGroup)
        {
            FilterItemModel = filterItemModel;
            FilterItemGroup = filterItemGroup;
        }

        public IList<FilterItemModel> FilterItemGroup { get; }

        public FilterItemModel FilterItemModel { get; }
    }
}
