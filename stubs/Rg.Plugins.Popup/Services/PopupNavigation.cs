// Stand-in for Rg.Plugins.Popup (not served here): PopupNavigation.Instance, which keeps the open popups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();
    }

    /// <summary>
    /// Changes the stack on the main thread; a popup gets Appearing when shown and Disappearing when closed.
    /// </summary>
    class PopupStackNavigation : IPopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushed;

        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_stack)
                    return _stack.ToList();
            }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return Device.InvokeOnMainThreadAsync(() =>
            {
                lock (_stack)
                {
                    if (_stack.Contains(page))
                        throw new InvalidOperationException("The popup is already open");
                    _stack.Add(page);
                }
                page.SendAppearing();
                // Here animate is only passed on in the event arguments and nothing is drawn;
                // Rg.Plugins.Popup renders the popup and plays its animation when animate is true.
                Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            });
        }

        public Task PopAsync(bool animate = true)
        {
            var top = PopupStack.LastOrDefault();
            if (top == null)
                throw new InvalidOperationException("No popup is open");
            return RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
                await RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return Device.InvokeOnMainThreadAsync(() =>
            {
                lock (_stack)
                {
                    if (!_stack.Remove(page))
                        throw new InvalidOperationException("The popup is not open");
                }
                page.SendDisappearing();
                Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            });
        }
    }
}
