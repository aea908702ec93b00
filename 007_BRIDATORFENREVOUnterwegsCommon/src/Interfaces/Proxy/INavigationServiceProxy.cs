/*
 * Extends Prism's navigation service with selecting a tab by name and adds a static flag shared
 * across all implementations.
 */
using Prism.Navigation;
using System.Threading.Tasks;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy
{
    public interface INavigationServiceProxy : INavigationService
    {
        Task<INavigationResult> SelectTabAsync(string name, INavigationParameters parameters = null);

        public static bool PrismNavigationCalled { get; set; } = false;
    }
}
