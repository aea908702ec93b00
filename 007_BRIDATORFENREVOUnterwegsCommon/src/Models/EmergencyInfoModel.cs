using System;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// An emergency notice of the status service.
    /// </summary>
    public class EmergencyInfoModel
    {
        public string Text { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The kind of notice; "hint" is shown as information.
        /// </summary>
        public string Type { get; set; }

        public Uri Uri { get; set; }
    }
}
