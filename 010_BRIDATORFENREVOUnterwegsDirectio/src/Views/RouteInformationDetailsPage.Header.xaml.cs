/*
 * Code-behind for a page that collapses and restores its route header. The top-link click slides
 * the header elements upward and keeps the header offset updated on later destination-entry
 * resizes, while the back click detaches that resize handler and returns every element to offset
 * zero. The two handlers share only the entrySizeChangedHandler field.
 */
using System;
using System.Diagnostics;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.ExtensionMethods;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Services;
using BRIDATOR.FENREVO.Unterwegs.Common.ValueConverters;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.DirectionModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteInformationDetailsPage : BaseContentPage {

        /// <summary>
        /// Holds the resize handler attached by the top-link click so it can be detached later;
        /// null while the header is expanded.
        /// </summary>
        private EventHandler entrySizeChangedHandler;

        private void On_TopLink_Clicked(object sender, EventArgs e)
        {
            if (!(BindingContext is RouteInformationDetailsPageViewModel rideViewModel)) return;
            if (!(rideViewModel.CurrentTrip is TripModel trip)) return;
            // The lambda below captures this local, so a value it assigns stays in effect for its
            // later calls.
            double extraMarginTopValue = 20.0;
            // The previous handler is detached before a new one is attached. Each later size change
            // re-translates the header until the back click detaches it.
            if (entrySizeChangedHandler != null) entryDestination.SizeChanged -= entrySizeChangedHandler;
            // A destination entry taller than 50 keeps the margin as it is; otherwise a portrait
            // non-iPad device halves it, e.g. 20 becomes 10.
            entrySizeChangedHandler = (_, __) =>
            {
                 extraMarginTopValue = entryDestination.Height > 50
                    ? extraMarginTopValue
                    : DeviceInfo.IsIpad
                        ? extraMarginTopValue * 01
                        : DeviceInfo.Orientation != DeviceOrientation.Portrait
                            ? extraMarginTopValue
                            : extraMarginTopValue * 0.5;
                _ = gridHeader.TranslateTo(0.0, -UnterwegsConstants.TopGridSpaceToTranslate + extraMarginTopValue, 50);
            };
            entryDestination.SizeChanged += entrySizeChangedHandler;

            // Runs before any resize event, so it uses the starting margin of 20.
            _ = contentView.TranslateTo(0.0,
                -UnterwegsConstants.TopGridSpaceToTranslate + extraMarginTopValue, length: 50);

              // Uses the trip's last GPS point, or 0,0 when the trip has no points.
              Device.InvokeOnMainThreadAsync(() =>  MapEndRoutePoint.Position = new Position(
                trip.TripGpsPoints.LastOrDefault()?.Latitude ?? 0,
                trip.TripGpsPoints.LastOrDefault()?.Longitude ?? 0));

            _ = labelStart.TranslateTo(0.0, -UnterwegsConstants.LabelSpaceToTranslate, length: 50);
            _ = labelDestination.TranslateTo(0.0, -UnterwegsConstants.LabelSpaceToTranslate, length: 50);
            // Moves the entry down by the start label's height, or by EntryHeightStatic if
            // labelStart is null.
            _ = entryDestination.TranslateTo(0.0, labelStart?.Height ?? UnterwegsConstants.EntryHeightStatic,
                length: 50);

            // The true argument is what separates this call from the one in Back_Click.
            SetRouteMap(trip, true);
            rideViewModel.IsHeaderBoxVisible = false;
        }

        private void Back_Click(object sender, EventArgs e)
        {
            if (!(BindingContext is RouteInformationDetailsPageViewModel rideViewModel)) return;
            if (!(rideViewModel.CurrentTrip is TripModel trip)) return;

            try
            {
                // Setting the field to null keeps the next top-link click from trying to remove a
                // handler that is already gone.
                if (entrySizeChangedHandler != null)
                {
                    entryDestination.SizeChanged -= entrySizeChangedHandler;
                    entrySizeChangedHandler = null;
                }
                // Every element goes back to offset zero, reversing the top-link translations.
                gridHeader.TranslateTo(0.0, 0.0, 50);

                _ = entryDestination.TranslateTo(0.0, 0.0, length: 50);
                _ = labelDestination.TranslateTo(0.0, 0.0, length: 50);
                _ = labelStart.TranslateTo(0.0, 0.0, length: 50);
                _ = contentView.TranslateTo(0.0, 0.0, length: 50);

                SetRouteMap(trip);
                rideViewModel.IsHeaderBoxVisible = true;
            }
            catch (Exception exception)
            {
                // Exceptions raised while restoring the header are only written to debug output.
                Debug.WriteLine("An Exception occurred in the  method '{0}': {1}",nameof(RouteInformationDetailsPage), exception);
            }
        }
    }
}
