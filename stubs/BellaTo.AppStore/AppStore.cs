// Stand-in for the app store's listing of the app (an outside service): it lists no version newer than the one installed.
using System;
using System.Threading.Tasks;

namespace BellaTo.AppStore
{
    public static class AppStore
    {
        /// <summary>Whether the store offers a newer version of the app than the one installed: never, here.</summary>
        public static Task<bool> HasNewerVersionAsync(string appId, Version installed) => Task.FromResult(false);

        /// <summary>Opens the app's page in the store, where the user updates it; with no newer version there is nothing to open.</summary>
        public static Task OpenAppPageAsync(string appId) => Task.CompletedTask;
    }
}
