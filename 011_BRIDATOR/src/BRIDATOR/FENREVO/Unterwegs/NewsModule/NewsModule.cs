/*
 * Prism module that registers two news views under string keys, one for page navigation and one
 * for region navigation, and does nothing once initialized.
 */
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.NewsModule
{
    public class NewsModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Do Nothing
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<Views.NewsPage>("News");
            // This view is requested by key "NewsCarouselView" through region navigation, separate
            // from the page key "News".
            containerRegistry.RegisterForRegionNavigation<Views.NewsCarouselPage>("NewsCarouselView");
        }
    }
}
