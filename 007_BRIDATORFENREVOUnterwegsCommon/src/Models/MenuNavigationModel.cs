using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// Entry of a navigation bar that switches the region shown below it.
    /// </summary>
    public class MenuNavigationModel : NotifyPropertyChanged
    {
        private bool _isActive;

        /// <summary>
        /// Text of the entry.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Embedded icon of the entry.
        /// </summary>
        public string IconSource { get; set; }

        /// <summary>
        /// Name of the region view the entry shows.
        /// </summary>
        public string RegionName { get; set; }

        /// <summary>
        /// Whether the entry's view is shown.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set => SetProperty(ref _isActive, value);
        }
    }
}
