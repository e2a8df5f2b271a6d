// Stand-in for Prism.Plugin.Popups (not served here): page navigation that pushes PopupPage targets on the popup stack.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    /// <summary>
    /// A PopupPage navigated to is pushed on the popup stack; going back from it closes it. The open
    /// popups come first among the pages shown. A popup navigated to that is closed another way (its back
    /// button, or IPopupNavigation) is reported to the view models like a page popped by the system.
    /// </summary>
    public class PopupPageNavigationService : PageNavigationService
    {
        /// <summary>Popups opened by navigation, the only ones whose closing the view models hear of.</summary>
        static readonly HashSet<PopupPage> _navigatedPopups = new HashSet<PopupPage>();
        static IPopupNavigation _watched;

        readonly IPopupNavigation _popupNavigation;

        public PopupPageNavigationService(IContainerProvider container, IPopupNavigation popupNavigation) : base(container)
        {
            _popupNavigation = popupNavigation;
            lock (_navigatedPopups)
            {
                if (_watched != popupNavigation)
                {
                    _watched = popupNavigation;
                    popupNavigation.Popped += (sender, e) =>
                    {
                        if (_navigatedPopups.Remove(e.Page))
                            OnPoppedBySystem(e.Page, GetCurrentPage(popupNavigation));
                    };
                }
            }
        }

        protected override Page GetCurrentPage() => GetCurrentPage(_popupNavigation);

        static Page GetCurrentPage(IPopupNavigation popupNavigation)
        {
            return popupNavigation.PopupStack.LastOrDefault() ?? PageUtilities.GetCurrentPage(Application.Current);
        }

        protected override Task PushAsync(Page from, Page page, bool? useModalNavigation, bool animated)
        {
            if (!(page is PopupPage popup))
                return base.PushAsync(from, page, useModalNavigation, animated);
            _navigatedPopups.Add(popup);
            return _popupNavigation.PushAsync(popup, animated);
        }

        protected override Task<Page> RemoveAsync(Page page, bool? useModalNavigation, bool animated)
        {
            if (!(page is PopupPage popup))
                return base.RemoveAsync(page, useModalNavigation, animated);
            _navigatedPopups.Remove(popup);
            return Remove(popup, () => _popupNavigation.RemovePageAsync(popup, animated));
        }
    }
}
