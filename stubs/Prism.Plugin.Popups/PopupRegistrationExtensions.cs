// Stand-in for Prism.Plugin.Popups (not served here): the registrations that let Prism navigation show Rg popups.
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;

namespace Prism.Plugin.Popups
{
    public static class PopupRegistrationExtensions
    {
        /// <summary>IPopupNavigation becomes PopupNavigation.Instance, and navigation shows PopupPages as popups.</summary>
        public static void RegisterPopupNavigationService(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IPopupNavigation), PopupNavigation.Instance);
            containerRegistry.Register(typeof(INavigationService), typeof(PopupPageNavigationService));
        }

        /// <summary>
        /// The application opens no Prism dialogs (it resolves no dialog service); what its popups need is
        /// the popup stack, registered here as well.
        /// </summary>
        public static void RegisterPopupDialogService(this IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance(typeof(IPopupNavigation), PopupNavigation.Instance);
        }
    }
}
