/*
 * Picks the template for each UserAccountSlide item by its Name and returns one of two
 * DataTemplates. The constructor creates both templates, and the public setters can replace them.
 */
namespace BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Views.UserAccountSlideshow
{
    using BRIDATOR.FENREVO.Unterwegs.OnboardingModule.Models;
    using Xamarin.Forms;

    public class UserAccountSlidesTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Default templates, replaceable through the public setters.
        /// </summary>
        public UserAccountSlidesTemplateSelector()
        {
            this.UserAccountWebshopTemplate = new UserAccountWebshopTemplate();
            this.UserAccountWebcamFavoriteTemplate = new UserAccountWebcamFavoriteTemplate();
        }

        public DataTemplate UserAccountWebcamFavoriteTemplate { get; set; }

        public DataTemplate UserAccountWebshopTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast is unchecked, so an item that is not a UserAccountSlide throws. An
            // unmatched Name, such as "Settings", yields null.
            return ((UserAccountSlide)item).Name switch
            {
                "Webshop" => this.UserAccountWebshopTemplate,
                "WebcamFavorite" => this.UserAccountWebcamFavoriteTemplate,
                _ => null
            };
        }
    }
}
