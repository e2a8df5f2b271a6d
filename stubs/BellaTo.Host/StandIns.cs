// Stand-in for the head's side of the plugins: where Acr.UserDialogs' open dialogs, Rg.Plugins.Popup's stack and Plugin.Media's gallery meet the screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Acr.UserDialogs;
using Plugin.Media;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BellaTo.Host
{
    /// <summary>The seams to the other stand-ins (contracts in BRIEF.md).</summary>
    static class StandIns
    {
        /// <summary>Acr.UserDialogs.UserDialogs.Open, as screen dialogs (a toast or loading entry has no buttons).</summary>
        public static IEnumerable<Dialog> AcrDialogs()
        {
            foreach (var d in UserDialogs.Open)
                yield return new Dialog { Title = d.Title, Message = d.Message, Buttons = d.Buttons, Answer = d.Answer,
                                          GetText = d.Text == null ? null : () => d.Text, SetText = t => d.Text = t };
        }

        /// <summary>The loading dialog (UserDialogs.ShowLoading, until HideLoading) is open.</summary>
        public static bool LoadingShown() => UserDialogs.Open.Any(d => d.Buttons.Count == 0 && d.Title == "Loading...");

        /// <summary>Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack: the popups now open, top last.</summary>
        public static IReadOnlyList<Page> Popups() => PopupNavigation.Instance.PopupStack;

        /// <summary>The back button on a popup: the popup may handle it, else it closes (a failure reaches the loop as a crash).</summary>
        public static async void PopupBack(Page popup)
        {
            if (!popup.SendBackButtonPressed())
                await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>The file the gallery or camera hands over on the next pick; no path: the user picks nothing.</summary>
        public static void SetNextPhoto(string path)
        {
            if (path == "")
            {
                CrossMedia.NextPhotoPath = null;
                return;
            }
            var full = Path.GetFullPath(path);
            if (!File.Exists(full))
                throw new InvalidOperationException("no such file: " + full);
            CrossMedia.NextPhotoPath = full;
        }
    }
}
