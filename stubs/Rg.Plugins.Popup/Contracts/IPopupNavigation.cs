// Stand-in for Rg.Plugins.Popup (not served here): IPopupNavigation, the stack of popups shown over the pages.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        /// <summary>After a popup is shown.</summary>
        event EventHandler<PopupNavigationEventArgs> Pushed;

        /// <summary>After a popup is closed, whoever closed it.</summary>
        event EventHandler<PopupNavigationEventArgs> Popped;

        /// <summary>The popups now open, top last.</summary>
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        /// <summary>Closes the top popup.</summary>
        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}
