/*
 * Page code-behind whose constructor only builds its XAML-defined layout and adds no other
 * behaviour.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views
{
    public partial class MapPinZoomEditPage : BaseContentPage
    {
        public MapPinZoomEditPage()
        {
            InitializeComponent();
        }
    }
}
