/*
 * Shows a webcam stream in a web view sized to fit the page's grid. WebcamDetails is bound to the
 * binding context's "WebcamModel" path, and each change of it runs the grid's size handler, which
 * also runs on every grid resize. The handler rewrites the stream URL's width and height query
 * values from the grid width and the model's image proportions. It then sets the web view's size
 * and source.
 */
using System;
using System.Globalization;
using System.Web;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Views
{
    public partial class WebcamDetailsPage : BaseDetailsPage
    {
        /// <summary>
        /// Starts as null, and the size handler returns early until a model arrives.
        /// </summary>
        public static readonly BindableProperty WebcamDetailsProperty =
            BindableProperty.Create(
                nameof(WebcamDetails),
                typeof(WebCamModel),
                typeof(WebcamDetailsPage),
                null,
                BindingMode.OneWay);

        public WebcamDetailsPage()
        {
            InitializeComponent();
            // The path is resolved against the page's BindingContext, so the model flows from the
            // context into WebcamDetails only.
            this.SetBinding(WebcamDetailsProperty, "WebcamModel");
        }

        #region Commands/Props

        public WebCamModel WebcamDetails
        {
            get => (WebCamModel) GetValue(WebcamDetailsProperty);
            set
            {
                // Skipping an equal value avoids a redundant change notification and a reload of
                // the same stream.
                if (Equals(WebcamDetails, value))
                    return;

                SetValue(WebcamDetailsProperty, value);
                OnPropertyChanged(nameof(WebcamDetails));
            }
        }

        #endregion

        #region INotifyPropertyChanged Implementation

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if(propertyName == WebcamDetailsProperty.PropertyName)
            {
                // Reuses the size handler so the stream address is rebuilt as soon as the bound
                // model changes, not only on the grid's next resize. The handler never reads bridator
                // sender or event arguments.
                this.WebCamDetailViewGrid_SizeChanged(null, null);
            }
        }

        #endregion
        #region UI events
        void WebCamDetailViewGrid_SizeChanged(object sender, EventArgs e)
        {
            if (WebcamDetails == null) return;

            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var aspect = (double)(WebcamDetails.ImageWidth / WebcamDetails.ImageHeight);
            // Example: a grid 360.4 wide gives newW 361; with aspect 2, newH is Floor(180.5) =
            // 180.
            var newW = Math.Ceiling(WebCamDetailViewGrid.Width);
            var newH = Math.Floor(newW / aspect);

            var uriBuilder = new UriBuilder(WebcamDetails.StreamUrl);
            var q = HttpUtility.ParseQueryString(uriBuilder.Query);

            // Removing before adding leaves exactly one width and one height, replacing any the
            // stream URL already carried.
            q.Remove("width");
            q.Remove("height");
            q.Add("width", newW.ToString(CultureInfo.InvariantCulture));
            q.Add("height", newH.ToString(CultureInfo.InvariantCulture));

            uriBuilder.Query = q.ToString();

            WebViewControl.HeightRequest = newH;
            // Converts the display's pixel width to device-independent units, e.g. 1080 / 3 = 360,
            // so the width follows the screen, not the grid.
            WebViewControl.WidthRequest = mainDisplayInfo.Width / mainDisplayInfo.Density;
            WebViewControl.Source = new Uri(uriBuilder.ToString());
        }

        #endregion
    }
}
