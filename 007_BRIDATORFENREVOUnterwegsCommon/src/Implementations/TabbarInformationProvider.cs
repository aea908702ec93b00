using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations
{
    /// <summary>
    /// The tabs of the main page, in order, with their icons at the same positions.
    /// </summary>
    public class TabbarInformationProvider : ITabbarInformationProvider
    {
        private static readonly string[] _tabNames = { "Home", "TrafficMessages", "WebCamStart", "Shop", "Menu" };

        private static readonly string[] _icons =
        {
            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.TabBar.Home.svg",
            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Stau.svg",
            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Webcam.svg",
            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ShoppingCart.svg",
            "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Hamburger.svg"
        };

        /// <inheritdoc />
        public IEnumerable<string> GetIcons()
        {
            return _icons;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetTabNames()
        {
            return _tabNames;
        }
    }
}
