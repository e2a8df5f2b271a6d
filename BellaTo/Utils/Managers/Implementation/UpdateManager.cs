using System;
using System.Reflection;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Utils.Managers.Abstract;
using Xamarin.Forms;
using Store = BellaTo.AppStore.AppStore;

namespace BellaTo.Utils.Managers.Implementation
{
    /// <summary>
    /// Asks the store whether a newer version than the installed one exists and keeps the answer
    /// in Settings.IsNeedUpdate, so the update is offered again on resume while it holds.
    /// </summary>
    public class UpdateManager : IUpdateManager
    {
        private readonly IUserDialogs _userDialogs;

        public UpdateManager(IUserDialogs userDialogs)
        {
            _userDialogs = userDialogs;
        }

        /// <summary>The running app's assembly: its name is the store's id for it, its version the installed one.</summary>
        private static AssemblyName InstalledApp => Application.Current.GetType().Assembly.GetName();

        public async Task CheckVersion()
        {
            try
            {
                Settings.IsNeedUpdate = await Store.HasNewerVersionAsync(InstalledApp.Name, InstalledApp.Version);
            }
            catch (Exception)
            {
                // A store that cannot be reached leaves the last answer in place.
                return;
            }

            if (Settings.IsNeedUpdate)
                await ShowPopup();
        }

        public async Task ShowPopup()
        {
            if (await _userDialogs.ConfirmAsync("A new version of the app is available.", "Update available", "Update", "Later"))
                await Store.OpenAppPageAsync(InstalledApp.Name);
        }
    }
}
