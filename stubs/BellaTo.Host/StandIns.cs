// Stand-in for the head's side of the plugins: where Acr.UserDialogs' open dialogs, Rg.Plugins.Popup's stack and Plugin.Media's gallery meet the screen.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BellaTo.Host
{
    /// <summary>
    /// The seams to the other stand-ins. Until their projects are referenced these show nothing;
    /// each body says the line that replaces it (contracts in BRIEF.md).
    /// </summary>
    static class StandIns
    {
        /// <summary>Acr.UserDialogs.UserDialogs.Open, as screen dialogs (a toast or loading entry has no buttons).</summary>
        public static IEnumerable<Dialog> AcrDialogs()
        {
            // foreach (var d in Acr.UserDialogs.UserDialogs.Open.ToArray())
            //     yield return new Dialog { Title = d.Title, Message = d.Message, Buttons = d.Buttons, Answer = d.Answer,
            //                               GetText = d.Text == null ? null : () => d.Text, SetText = t => d.Text = t };
            yield break;
        }

        /// <summary>Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack: the popups now open, top last.</summary>
        public static IReadOnlyList<Page> Popups()
        {
            // return PopupNavigation.Instance.PopupStack;
            return Array.Empty<Page>();
        }

        /// <summary>The back button on a popup: the popup may handle it, else it closes.</summary>
        public static void PopupBack(Page popup)
        {
            if (!popup.SendBackButtonPressed())
                throw new InvalidOperationException("Rg.Plugins.Popup is not plugged in yet"); // PopupNavigation.Instance.PopAsync();
        }

        /// <summary>The file the gallery or camera hands over on the next pick.</summary>
        public static void SetNextPhoto(string path)
        {
            throw new InvalidOperationException("Plugin.Media is not plugged in yet"); // Plugin.Media.CrossMedia.NextPhotoPath = path;
        }
    }
}
