namespace BRIDATOR.FENREVO.Unterwegs.Common.Models {

/// <summary>
/// Remaining transit count for one route, keyed by RouteId.
/// </summary>
public class RemainingTransitsPerRouteModel {

        /// <summary>
        /// Gibt die Anzahl an verbleibenden Transits an.
        /// </summary>
        public int RemainingTransits { get; set; }

        /// <summary>
        /// Gibt die RouteId an.
        /// </summary>
        public int RouteId { get; set; }

        /// <summary>
        /// Gibt das Präfix der Route an.
        /// </summary>
        public string RoutePrefix { get; set; }
    }
}
