/*
 * A WebView subclass that adds no behaviour to WebView.
 */
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public class CustomWebView : WebView
    {
        public CustomWebView()
        {
        }
    }
}
