using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseContentPage : AccessibleContentPage
    {
        public BaseContentPage()
        {
            InitializeComponent();
        }

        private void _titleAreaGrid_SizeChanged(object sender, System.EventArgs e)
        {
        //    Workaround for correct centering of title on all the platforms, don't remove (en)
        //    ---------------------------------------------------------------------
        //    Arbeitsumgebung für korrekte Platzierung des Titles auf allen Plattformen, nicht löschen (de)
            if (_titleAreaGrid.Width > 0)
            {
                // Pushes the centred title left by the width the title grid lacks against the
                // page. With page width 400 and grid width 340, the right margin is 60, or 30 on
                // iOS.
                var marginRight = (Application.Current.MainPage.Width) - _titleAreaGrid.Width;
                _title.Margin = Device.RuntimePlatform == "iOS"
                    ? new Thickness(0, 0, marginRight / 2, 0)
                    : new Thickness(0, 0, marginRight, 0);
            }
        }
    }
}
