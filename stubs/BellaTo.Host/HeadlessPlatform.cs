// Stand-in for Xamarin.Forms' Android platform (what Forms.Init sets up), without renderers: services, device info, system resources.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BellaTo.Host
{
    public static class HeadlessPlatform
    {
        /// <summary>What Forms.Init does on the phone, pointed at the given main loop.</summary>
        public static void Init(MainLoop loop)
        {
            Device.PlatformServices = new PlatformServices(loop);
            // Animations keep their clock in a static: a host started again in this process needs a new one.
            typeof(Ticker).GetField("s_ticker", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, null);
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        sealed class PlatformServices : IPlatformServices
        {
            static readonly HttpClient Http = new HttpClient();
            readonly MainLoop _loop;

            public PlatformServices(MainLoop loop) => _loop = loop;

            public bool IsInvokeRequired => !_loop.IsMainThread;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => _loop.Enqueue(action);

            public void StartTimer(TimeSpan interval, Func<bool> callback) => _loop.StartTimer(interval, callback);

            public Ticker CreateTicker() => new LoopTicker(_loop);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            // Android's text sizes in dp (the sizes Material uses).
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Header: return 96;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Caption: return 12;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

            // Web images (UriImageSource) keep their cache here: a folder of the app's storage.
            public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

            // Nothing is drawn, so a view is as big as it asks (or a line of text).
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
                => new SizeRequest(new Size(view.WidthRequest >= 0 ? view.WidthRequest : 100, view.HeightRequest >= 0 ? view.HeightRequest : 20));

            public void OpenUriAction(Uri uri) => Console.Error.WriteLine("[host] open " + uri);

            public void QuitApplication() => Console.Error.WriteLine("[host] the app asked to quit");
        }

        /// <summary>The app's isolated storage: a folder under LocalApplicationData.</summary>
        sealed class FolderStore : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "isolated", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
        }

        /// <summary>Animation clock: ticks every 16 ms on the main loop while an animation runs.</summary>
        sealed class LoopTicker : Ticker
        {
            readonly MainLoop _loop;
            int _run;

            public LoopTicker(MainLoop loop) => _loop = loop;

            protected override void EnableTimer()
            {
                var run = ++_run;
                _loop.StartTimer(TimeSpan.FromMilliseconds(16), () =>
                {
                    if (run != _run)
                        return false;
                    SendSignals();
                    return true;
                });
            }

            protected override void DisableTimer() => _run++;
        }

        /// <summary>A phone-sized portrait screen (360 x 640 dp at 3x).</summary>
        sealed class HeadlessDeviceInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }

        /// <summary>The platform's default styles (Device.Styles keys): none are drawn, so the dictionary is empty.</summary>
        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
