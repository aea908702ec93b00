using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// A block of the home page with its place and visibility; the drag state is for the settings
    /// page only and not stored. Changes are notified (PropertyChanged.Fody).
    /// </summary>
    [Table("HomeBlocks")]
    public class HomeBlockItemModel : INotifyPropertyChanged
    {
        [Key]
        public long Id { get; set; }

        public bool IsVisible { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Name of the block (region) on the home page.
        /// </summary>
        public string ResourceName { get; set; }

        /// <summary>
        /// The translated name of the block (the resource name is its translation key).
        /// </summary>
        [NotMapped]
        public string Title => TranslationHelper.GetResource(ResourceName);

        [NotMapped]
        public bool IsBeingDragged { get; set; }

        [NotMapped]
        public bool IsBeingDraggedOverDown { get; set; }

        [NotMapped]
        public bool IsBeingDraggedOverUp { get; set; }

        [NotMapped]
        public bool ShowMoveDownBotton { get; set; }

        [NotMapped]
        public bool ShowMoveUpBotton { get; set; }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
