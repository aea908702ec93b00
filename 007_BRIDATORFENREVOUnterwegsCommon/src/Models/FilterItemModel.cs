using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    /// <summary>
    /// One option of a filter sheet: its label (translation key or plain label), category,
    /// icon and selection state, and the button that shows it.
    /// </summary>
    public class FilterItemModel : NotifyPropertyChanged
    {
        private bool _isSelected;

        /// <summary>
        /// Identifier of the option.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Translation key of the label; wins over <see cref="ItemLabel"/>.
        /// </summary>
        public string TranslationKey { get; set; }

        /// <summary>
        /// Translation key of the group heading the option stands under.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Options of the same selection group exclude each other.
        /// </summary>
        public string SelectionGroup { get; set; }

        /// <summary>
        /// Embedded icon of the option.
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// The colour in the icon that is replaced.
        /// </summary>
        public string OldColor { get; set; }

        /// <summary>
        /// Plain label, used when there is no translation key: the name, followed by the value
        /// when one is set (the traffic km filter shows "km from: 10").
        /// </summary>
        public string ItemLabel => string.IsNullOrEmpty(ItemValue) ? ItemName : $"{ItemName}: {ItemValue}";

        /// <summary>
        /// Name of the option.
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// Value of the option.
        /// </summary>
        public string ItemValue { get; set; }

        /// <summary>
        /// Keeps the icon's own colour instead of recolouring it.
        /// </summary>
        public bool KeepOldIconColor { get; set; }

        /// <summary>
        /// Whether the option is chosen.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// The button that shows the option in the filter sheet.
        /// </summary>
        public CustomButton FilterOptionButton { get; set; }
    }
}
