using System;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Prism.Navigation;
using Prism.Navigation.TabbedPages;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Implementations.Proxy
{
    /// <summary>
    /// Forwards to the Prism navigation service handed to the view model, and adds tab selection.
    /// </summary>
    public class NavigationServiceProxy : INavigationServiceProxy
    {
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationServiceProxy"/> class.
        /// </summary>
        public NavigationServiceProxy(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <inheritdoc />
        public Task<INavigationResult> GoBackAsync()
        {
            return _navigationService.GoBackAsync();
        }

        /// <inheritdoc />
        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters)
        {
            return _navigationService.GoBackAsync(parameters);
        }

        /// <inheritdoc />
        public Task<INavigationResult> NavigateAsync(Uri uri)
        {
            return _navigationService.NavigateAsync(uri);
        }

        /// <inheritdoc />
        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters)
        {
            return _navigationService.NavigateAsync(uri, parameters);
        }

        /// <inheritdoc />
        public Task<INavigationResult> NavigateAsync(string name)
        {
            return _navigationService.NavigateAsync(name);
        }

        /// <inheritdoc />
        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            return _navigationService.NavigateAsync(name, parameters);
        }

        /// <inheritdoc />
        public Task<INavigationResult> SelectTabAsync(string name, INavigationParameters parameters = null)
        {
            return _navigationService.SelectTabAsync(name, parameters);
        }
    }
}
