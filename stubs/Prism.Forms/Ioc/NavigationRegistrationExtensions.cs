// Stand-in for Prism.Forms (not served here): RegisterForNavigation, the names pages are navigated to by.
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public static class NavigationRegistrationExtensions
    {
        /// <summary>Registers the page under the name, or under its type's name when none is given.</summary>
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page
        {
            PageNavigationService.Registrations[name ?? typeof(TView).Name] = typeof(TView);
        }

        /// <summary>As above; the page gets a TViewModel, built by the container, as its view model.</summary>
        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null)
            where TView : Page
        {
            containerRegistry.RegisterForNavigation<TView>(name);
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
        }
    }
}
