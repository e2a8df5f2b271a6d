// Stand-in for Prism.Forms (not served here): the application base that fills the container, then starts navigation.
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        /// <summary>
        /// Registers the framework's services, then the platform's and the application's types,
        /// and calls OnInitialized, where the application navigates to its first page.
        /// </summary>
        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            var container = CreateContainerExtension();
            Container = container;
            container.RegisterInstance(typeof(IContainerProvider), container);
            container.Register(typeof(INavigationService), typeof(PageNavigationService));
            container.Register(typeof(IPageDialogService), typeof(PageDialogService));
            platformInitializer?.RegisterTypes(container);
            RegisterTypes(container);
            NavigationService = Container.Resolve<INavigationService>();
            // A modal page closed by the system (the back button) is reported like one closed by navigation.
            ModalPopped += (sender, e) => PageNavigationService.OnPoppedBySystem(e.Modal, PageUtilities.GetCurrentPage(this));
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        /// <summary>The application's own navigation service: relative names start from the page now shown.</summary>
        protected INavigationService NavigationService { get; set; }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
