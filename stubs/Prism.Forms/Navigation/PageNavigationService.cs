// Stand-in for Prism.Forms (not served here): page navigation by registered names and URIs, telling the view models.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigates from the page it belongs to (Page; the page now shown for the application's own service).
    /// A path "A/B?key=value" pushes A, then B over it: onto the navigation page the page pushed from is in,
    /// into the navigation page just created ("Nav/X"), else modally. An absolute URI puts its first page
    /// in place of the main page and closes every modal page. Every page navigated to gets its query
    /// values and the parameters given; tabbed pages pass them to each tab, and "selectedTab" selects one.
    /// </summary>
    public class PageNavigationService : INavigationService
    {
        /// <summary>Page types by the names they are registered for navigation under.</summary>
        internal static readonly Dictionary<string, Type> Registrations = new Dictionary<string, Type>();

        /// <summary>Pages a service is taking off a stack, so their Popped event is not taken for the system's.</summary>
        static readonly HashSet<Page> _removing = new HashSet<Page>();

        public PageNavigationService(IContainerProvider container)
        {
            Container = container;
        }

        protected IContainerProvider Container { get; }

        /// <summary>The page whose view model holds this service; null for the application's own.</summary>
        public Page Page { get; internal set; }

        public Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return Run(name, () => Navigate(name, false, parameters, useModalNavigation, animated));
        }

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            var path = uri.IsAbsoluteUri ? uri.PathAndQuery : uri.OriginalString;
            return Run(uri.OriginalString, () => Navigate(path, uri.IsAbsoluteUri, parameters, useModalNavigation, animated));
        }

        public Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            return Run("back", () => GoBack(parameters ?? new NavigationParameters(), useModalNavigation, animated));
        }

        /// <summary>Runs on the main thread; a failure is returned, not thrown.</summary>
        static Task<INavigationResult> Run(string target, Func<Task> navigation)
        {
            return Device.InvokeOnMainThreadAsync<INavigationResult>(async () =>
            {
                try
                {
                    await navigation();
                    return new NavigationResult(null);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"Navigation to {target} failed: {e.Message}");
                    return new NavigationResult(e);
                }
            });
        }

        async Task Navigate(string path, bool absolute, INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0)
                throw new ArgumentException($"'{path}' names no page");
            var application = Application.Current;
            var left = application.MainPage == null ? null : Page ?? GetCurrentPage();
            var pages = new List<(Page Page, INavigationParameters Parameters)>();
            foreach (var segment in segments)
            {
                var parts = segment.Split(new[] { '?' }, 2);
                var segmentParameters = new NavigationParameters(parts.Length > 1 ? parts[1] : null);
                foreach (var parameter in parameters ?? new NavigationParameters())
                    segmentParameters.Add(parameter.Key, parameter.Value);
                pages.Add((CreatePage(parts[0], segmentParameters), segmentParameters));
            }

            var replaced = new List<Page>();
            var from = absolute ? null : left;
            for (var i = 0; i < pages.Count; i++)
            {
                if (from == null)
                    replaced = await ReplaceMainPage(pages[i].Page);
                else
                    await PushAsync(from, pages[i].Page, i == 0 ? useModalNavigation : null, animated);
                from = pages[i].Page;
            }

            if (left != null)
                Invoke<INavigatedAware>(left, aware => aware.OnNavigatedFrom(pages[0].Parameters));
            foreach (var (page, pageParameters) in pages)
                ForEachShown(page, shown => Invoke<INavigatedAware>(shown, aware => aware.OnNavigatedTo(pageParameters)));
            foreach (var page in replaced)
                Destroy(page);
        }

        async Task GoBack(INavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            var removed = await RemoveAsync(Page ?? GetCurrentPage(), useModalNavigation, animated);
            Invoke<INavigatedAware>(PageUtilities.GetShownPage(removed), aware => aware.OnNavigatedFrom(parameters));
            Invoke<INavigatingAware>(GetCurrentPage(), aware => aware.OnNavigatingTo(parameters));
            Invoke<INavigatedAware>(GetCurrentPage(), aware => aware.OnNavigatedTo(parameters));
            Destroy(removed);
        }

        /// <summary>The page now shown, from which the application's own service navigates.</summary>
        protected virtual Page GetCurrentPage() => PageUtilities.GetCurrentPage(Application.Current);

        /// <summary>Shows the page over the one navigated from.</summary>
        protected virtual Task PushAsync(Page from, Page page, bool? useModalNavigation, bool animated)
        {
            if (from is NavigationPage created)
                return created.PushAsync(page, animated);
            if (useModalNavigation != true && !(page is NavigationPage) && from.Parent is NavigationPage navigationPage)
                return navigationPage.PushAsync(page, animated);
            return Application.Current.MainPage.Navigation.PushModalAsync(page, animated);
        }

        /// <summary>Takes the page (or the top page of its stack) off its navigation page, else closes the top modal page; returns what was removed.</summary>
        protected virtual Task<Page> RemoveAsync(Page page, bool? useModalNavigation, bool animated)
        {
            if (useModalNavigation != true && page.Parent is NavigationPage navigationPage && navigationPage.Navigation.NavigationStack.Count > 1)
                return Remove(navigationPage.CurrentPage, () => navigationPage.PopAsync(animated));
            var modalStack = Application.Current.MainPage.Navigation.ModalStack;
            if (modalStack.Count > 0)
                return Remove(modalStack.Last(), () => Application.Current.MainPage.Navigation.PopModalAsync(animated));
            throw new InvalidOperationException($"There is no page to go back to from {page.GetType().Name}");
        }

        /// <summary>Runs a removal this service asked for, so the page's Popped event is not reported again.</summary>
        protected static async Task<Page> Remove(Page page, Func<Task> removal)
        {
            _removing.Add(page);
            try
            {
                await removal();
            }
            finally
            {
                _removing.Remove(page);
            }
            return page;
        }

        /// <summary>
        /// A page closed by the system (the back button) rather than by a service: its view model
        /// gets OnNavigatedFrom, the page returned to OnNavigatedTo, and the page is destroyed.
        /// </summary>
        protected internal static void OnPoppedBySystem(Page removed, Page returnedTo)
        {
            if (_removing.Contains(removed))
                return;
            var parameters = new NavigationParameters();
            Invoke<INavigatedAware>(PageUtilities.GetShownPage(removed), aware => aware.OnNavigatedFrom(parameters));
            if (returnedTo != null)
                Invoke<INavigatedAware>(returnedTo, aware => aware.OnNavigatedTo(parameters));
            Destroy(removed);
        }

        async Task<List<Page>> ReplaceMainPage(Page page)
        {
            var application = Application.Current;
            var replaced = new List<Page>();
            if (application.MainPage != null)
            {
                var navigation = application.MainPage.Navigation;
                while (navigation.ModalStack.Count > 0)
                    replaced.Add(await Remove(navigation.ModalStack.Last(), () => navigation.PopModalAsync(false)));
                replaced.Add(application.MainPage);
            }
            application.MainPage = page;
            return replaced;
        }

        Page CreatePage(string name, INavigationParameters parameters)
        {
            if (!Registrations.TryGetValue(name, out var type))
                throw new KeyNotFoundException($"No page is registered for navigation as '{name}'");
            // A navigation page starts empty: the page after it in the path becomes its root.
            var page = typeof(NavigationPage).IsAssignableFrom(type)
                ? (Page)Activator.CreateInstance(type)
                : (Page)Container.Resolve(type);
            Configure(page);
            if (page is MultiPage<Page> tabbedPage && parameters["selectedTab"] is string selectedTab
                && Registrations.TryGetValue(selectedTab, out var tabType))
            {
                var tab = tabbedPage.Children.FirstOrDefault(child => (child is NavigationPage np ? np.RootPage : child)?.GetType() == tabType);
                if (tab != null)
                    tabbedPage.CurrentPage = tab;
            }
            ForEachShown(page, shown => Invoke<INavigatingAware>(shown, aware => aware.OnNavigatingTo(parameters)));
            return page;
        }

        /// <summary>Gives the page, and the pages it holds, their view models unless their XAML says otherwise.</summary>
        static void Configure(Page page)
        {
            if (!page.IsSet(ViewModelLocator.AutowireViewModelProperty))
                ViewModelLocator.SetAutowireViewModel(page, true);
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Popped += (sender, e) => OnPoppedBySystem(e.Page, PageUtilities.GetShownPage(navigationPage));
                foreach (var child in navigationPage.Navigation.NavigationStack)
                    Configure(child);
            }
            if (page is MultiPage<Page> multiPage)
                foreach (var child in multiPage.Children)
                    Configure(child);
        }

        /// <summary>The page and, for a tabbed page, the page shown in each of its tabs.</summary>
        static void ForEachShown(Page page, Action<Page> action)
        {
            action(page);
            if (page is MultiPage<Page> multiPage)
                foreach (var child in multiPage.Children)
                    action(PageUtilities.GetShownPage(child));
        }

        static void Destroy(Page page)
        {
            if (page is NavigationPage navigationPage)
                foreach (var child in navigationPage.Navigation.NavigationStack.ToList())
                    Destroy(child);
            if (page is MultiPage<Page> multiPage)
                foreach (var child in multiPage.Children.ToList())
                    Destroy(child);
            Invoke<IDestructible>(page, destructible => destructible.Destroy());
        }

        /// <summary>Calls the page and its own view model (not one inherited from its parent), where they implement T.</summary>
        static void Invoke<T>(Page page, Action<T> action) where T : class
        {
            if (page is T aware)
                action(aware);
            if (page?.BindingContext is T viewModel && !ReferenceEquals(viewModel, page)
                && !(page.Parent is BindableObject parent && ReferenceEquals(parent.BindingContext, viewModel)))
                action(viewModel);
        }

        class NavigationResult : INavigationResult
        {
            public NavigationResult(Exception exception)
            {
                Exception = exception;
            }

            public bool Success => Exception == null;

            public Exception Exception { get; }
        }
    }
}
