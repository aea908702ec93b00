/*
 * Picker subclass that adds no behaviour beyond the base constructor.
 */
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public class BorderlessPicker : Picker
    {
        public BorderlessPicker()
        {

        }
    }
}
