// Stand-in for the Android head's platform initializer: the platform services it registers into the app's container.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.Utils.Managers.Abstract;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using Unity;

namespace BellaTo.Host
{
    public sealed class PlatformInitializer : IPlatformInitializer
    {
        readonly MainLoop _loop;

        public PlatformInitializer(MainLoop loop)
        {
            _loop = loop;
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // A new handler for each client the app builds: real HTTP, counted so the host knows a reply is coming.
            containerRegistry.GetContainer().RegisterFactory<HttpMessageHandler>(container => _loop.CreateHttpHandler());
            containerRegistry.RegisterInstance(typeof(IKeyboardHelper), new Keyboard());
            containerRegistry.RegisterInstance(typeof(IStatusBarStyleHelper), new StatusBar());
            containerRegistry.RegisterInstance(typeof(IPermissionHelper), new Permissions());
            containerRegistry.RegisterInstance(typeof(IPermissionsManager), new Permissions());
            containerRegistry.RegisterInstance(typeof(IMedia), CrossMedia.Current);
        }

        /// <summary>Headless: no screen keyboard shows, so none hides and none is raised.</summary>
        sealed class Keyboard : IKeyboardHelper
        {
            public void HideKeyboard()
            {
            }

            public event EventHandler KeyboardIsShown { add { } remove { } }

            public event EventHandler KeyboardIsHidden { add { } remove { } }
        }

        /// <summary>Headless: there is no status bar to style.</summary>
        sealed class StatusBar : IStatusBarStyleHelper
        {
            public void SetLightTheme()
            {
            }

            public void SetDarkTheme()
            {
            }
        }

        /// <summary>The phone's permission prompts, answered as a user who allows.</summary>
        sealed class Permissions : IPermissionHelper, IPermissionsManager
        {
            public bool CheckPushPermission() => true;

            public Task<bool> AskingForPhotosPermission() => Task.FromResult(true);

            public Task<bool> AskingForStoragePermission() => Task.FromResult(true);

            public Task<bool> AskingForCameraPermission() => Task.FromResult(true);

            public Task<bool> AskingForPushNotificationPermission() => Task.FromResult(true);
        }
    }
}
