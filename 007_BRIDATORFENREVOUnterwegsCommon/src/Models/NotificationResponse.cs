using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// Class NotificationResponse.
    /// </summary>
    public class NotificationResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationResponse" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="type">The type.</param>
        public NotificationResponse(IDictionary<string, object> data,
            string identifier = "",
            NotificationCategoryType type = NotificationCategoryType.Default)
        {
            // The identifier defaults to an empty string rather than null, but an explicit null
            // passed by the caller is kept as given.
            Identifier = identifier;
            // The dictionary is stored by reference and not copied, so later changes by the caller
            // show through Data. A null dictionary is accepted as well.
            Data = data;
            Type = type;
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <value>The data.</value>
        public IDictionary<string, object> Data { get; }
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier { get; }
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public NotificationCategoryType Type { get; }
    }
}
