// Stand-in for Prism.Forms (not served here): finding the page now shown in the application's page tree.
using System.Linq;
using Xamarin.Forms;

namespace Prism.Common
{
    public static class PageUtilities
    {
        /// <summary>
        /// The page now shown (popups aside): the top modal page, else the main page, followed down
        /// through navigation pages (their top page) and tabbed pages (their selected tab).
        /// </summary>
        public static Page GetCurrentPage(Application application)
        {
            var main = application?.MainPage;
            if (main == null)
                return null;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            return GetShownPage(modal ?? main);
        }

        internal static Page GetShownPage(Page page)
        {
            if (page is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                return GetShownPage(navigationPage.CurrentPage);
            if (page is MultiPage<Page> multiPage && multiPage.CurrentPage != null)
                return GetShownPage(multiPage.CurrentPage);
            return page;
        }
    }
}
