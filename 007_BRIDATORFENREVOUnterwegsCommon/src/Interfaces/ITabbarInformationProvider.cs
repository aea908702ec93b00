using System.Collections.Generic;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces
{
    /// <summary>
    /// Supplies tab icons and tab names as two separate string sequences.
    /// </summary>
    public interface ITabbarInformationProvider
    {
        IEnumerable<string> GetIcons();

        IEnumerable<string> GetTabNames();
    }
}
