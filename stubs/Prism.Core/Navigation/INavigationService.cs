// Stand-in for Prism (not served here): the navigation contract each view model receives, bound to its own page.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        /// <summary>Leaves the page this service belongs to; the page returned to gets the parameters.</summary>
        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>Navigates by a path of registered names ("A/B?key=value"), relative to this service's page.</summary>
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>A relative URI as above; an absolute one ("http://host/A/B") replaces the whole page stack.</summary>
        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    /// <summary>A failed navigation does not throw: its result says so.</summary>
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }
}
