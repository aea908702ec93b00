/*
 * Pairs a light and a dark theme color with an optional default that stays null unless set.
 */
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Themes
{
    public class ThemeColor
    {
        public Color Light { get; set; }
        public Color Dark { get; set; }
        public Color? Default { get; set; }
    }
}
