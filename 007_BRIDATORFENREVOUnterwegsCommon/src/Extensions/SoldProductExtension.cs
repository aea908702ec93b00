/*
 * Copies a backend sold-product record into the app model. Counts that the backend may omit become
 * 0, and HasSubscription is true only when a subscription object is present. The
 * remaining-transits list on the model always starts out empty and is never null, so callers can
 * iterate it without a check.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices.DiVi.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms.Internals;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Extensions
{
    public static class SoldProductExtension
    {
        /// <summary>
        /// There is no null check, so a null product throws.
        /// </summary>
        public static SoldProductModel Convert(this SoldProduct product)
        {
            var products = new SoldProductModel
            {
                TicketId = product.TicketId,
                TicketType = product.TicketType,
                TicketNumber = product.TicketNumber,
                Nationality = product.Nationality,
                LicensePlateNumber = product.LicensePlateNumber,
                LicensePlateType = product.LicensePlateType,
                RouteId = product.RouteId,
                ValidFrom = product.ValidFrom,
                ValidTo = product.ValidTo,
                IsCancelled = product.IsCancelled,
                NumberOfPasses = product.NumberOfPasses.GetValueOrDefault(),
                NumberOfRemainingPasses = product.NumberOfRemainingPasses.GetValueOrDefault(),
                Status = product.Status,
                VariantName = product.VariantName,
                ProductName = product.ProductName,
                OrderDate = product.OrderDate,
                OrderId = product.OrderId,
                NotificationActivated = product.NotificationActivated,
                HasSubscription = product.Subscription != null,
                RemainingTransitsPerRoute = new System.Collections.Generic.List<RemainingTransitsPerRouteModel>()
            };

            // When the backend sends no per-route list, the model keeps its empty list. Otherwise
            // each entry is copied, and a missing RouteId or transit count becomes 0.
            product.RemainingTransitsPerRoute?.ForEach(x =>
            {
                products.RemainingTransitsPerRoute.Add(new RemainingTransitsPerRouteModel
                {
                    RouteId = x.RouteId.GetValueOrDefault(),
                    RemainingTransits = x.RemainingTransits.GetValueOrDefault(),
                    RoutePrefix = x.RoutePrefix
                });
            });

            return products;
        }
    }
}
