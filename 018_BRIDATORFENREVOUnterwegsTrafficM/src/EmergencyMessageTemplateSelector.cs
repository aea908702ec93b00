/*
 * Chooses the message template for each list item: emergency items of type "hint" get the info
 * template, and every other item gets the emergency template.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule
{
    public class EmergencyMessageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate InfoMessageTemplate { get; set; }

        public DataTemplate EmergencyMessageTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // String == is ordinal and case-sensitive, so "Hint", a null Type, a
            // non-EmergencyInfoUiModel item or a null item all fall through to
            // EmergencyMessageTemplate.
            return item is EmergencyInfoUiModel ? (((EmergencyInfoUiModel)item).Type == "hint" ? InfoMessageTemplate : EmergencyMessageTemplate) : EmergencyMessageTemplate;
        }
    }
}
