// Test helper: a fresh install of the app on the headless host, against the server stand-in, used as a person uses it.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using BellaTo.Host;
using BellaTo.Resident;
using BellaTo.Server;
using Xunit;

// Xamarin.Forms keeps one application per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BellaTo.Tests
{
    public sealed class AppSession : IDisposable
    {
        public const string Password = "bellato123";

        public readonly StubServer Server;
        /// <summary>The phone's storage: settings and cache live here (XDG_DATA_HOME).</summary>
        public readonly string DataFolder = Directory.CreateTempSubdirectory("bellato-").FullName;
        Host.Host _host;

        public AppSession(StubServer server = null)
        {
            Server = server ?? StubServer.Start();
            Start();
        }

        public string Screen { get; private set; }

        public Xamarin.Forms.Application App => _host.App;

        /// <summary>Starts the app as the host's start command does, on this session's storage.</summary>
        public string Start()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Environment.SetEnvironmentVariable("BELLATO_SERVER", Server.BaseUrl);
            _host = new Host.Host();
            _host.Start(() => new App(new PlatformInitializer(_host.Loop)));
            return Screen = _host.Screen();
        }

        /// <summary>The host's quit: the app is gone, its storage stays for the next Start.</summary>
        public void Quit()
        {
            _host.Dispose();
            _host = null;
        }

        public string Run(string command) => Screen = _host.Run(command);

        /// <summary>The number of the first screen line holding the text.</summary>
        public int Number(string text)
        {
            var match = Regex.Matches(Screen, @"^\s*\[(\d+)\] (.*)$", RegexOptions.Multiline).FirstOrDefault(m => m.Groups[2].Value.Contains(text));
            Assert.True(match != null, $"no \"{text}\" on the screen:\n{Screen}");
            return int.Parse(match.Groups[1].Value);
        }

        public string Tap(string text) => Run($"tap {Number(text)}");

        public string Type(string field, string text) => Run($"type {Number(field)} {text}");

        /// <summary>A new install: Choose building, the building picked in the popup, Continue: Welcome.</summary>
        public string ChooseBuilding(string name = "Harbor Lofts")
        {
            Tap("tap: city");
            ShowUntil("item: " + name);
            Tap("item: " + name);
            ShowUntil("(ChooseBuildingPage)");
            return Tap("button: Continue");
        }

        /// <summary>From Welcome: Log in with the email and password.</summary>
        public string LogIn(string email, string password = Password)
        {
            Tap("button: Log in");
            Type("entry \"Email*\"", email);
            Type("entry \"Password*\"", password);
            return Tap("button: Log in");
        }

        /// <summary>The requests the server has seen that start with the text, e.g. "POST /api/v3/token".</summary>
        public int Requests(string start) => Server.Requests.Count(r => r.StartsWith(start, StringComparison.OrdinalIgnoreCase));

        public void Dispose()
        {
            _host?.Dispose();
            Server.Stop();
        }

        /// <summary>Shows the screen again until it holds the text (what comes from outside: the live feed, a late popup); at most 10 s.</summary>
        public string ShowUntil(string text)
        {
            for (var i = 0; i < 50 && !Run("show").Contains(text); i++)
                System.Threading.Thread.Sleep(200);
            return Screen;
        }

        /// <summary>The view model of the page on screen (the page pushed over a tab, or the tab's own page).</summary>
        public T PageModel<T>()
        {
            Xamarin.Forms.Page page = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
            while (page is Xamarin.Forms.NavigationPage || page is Xamarin.Forms.TabbedPage)
                page = page is Xamarin.Forms.NavigationPage nav ? nav.CurrentPage : ((Xamarin.Forms.TabbedPage)page).CurrentPage;
            return (T)page.BindingContext;
        }

        /// <summary>Taps the line that many below the first one holding the text: in a list of events, 1 is the row's tap area, 2 its button.</summary>
        public string TapBelow(string text, int lines) => Run($"tap {Number(text) + lines}");
    }
}
