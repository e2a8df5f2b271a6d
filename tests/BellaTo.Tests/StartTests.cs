using System.IO;
using System.Linq;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 1: the app starts where its stored state says.</summary>
    public class StartTests
    {
        [Fact]
        public void NewInstallChoosesBuildingThenWelcome_StoredSignInOpensEvents()
        {
            using var app = new AppSession();
            Assert.Contains("(ChooseBuildingPage)", app.Screen);
            // The version check ran after the first page: its answer is stored.
            Assert.Contains(Directory.EnumerateFiles(app.DataFolder, "settings.json", SearchOption.AllDirectories), f => File.ReadAllText(f).Contains("isNeedUpdate_key"));
            Assert.Contains("(WelcomePage)", app.ChooseBuilding());
            Assert.Contains("button: Sign up", app.Screen);

            app.LogIn("ben@example.com");
            Assert.Contains("(EventsPage)", app.Screen);
            app.Quit();

            var tokenCalls = app.Requests("POST /api/v3/token");
            app.Start();
            Assert.Contains("(EventsPage)", app.Screen);
            Assert.Contains("Mat Pilates", app.Screen);
            Assert.Equal(tokenCalls, app.Requests("POST /api/v3/token"));
        }

        [Fact]
        public void StoredTokenWithoutRegistrationId_SignsOutToWelcome()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            Assert.Contains("(EventsPage)", app.Screen);
            app.Quit();

            // The token stays stored; only the push registration id is gone.
            BellaTo.Utils.Settings.NotificationRegistrationId = null;
            var requests = app.Server.Requests.Count;
            app.Start();
            Assert.Contains("(WelcomePage)", app.Screen);
            Assert.Equal("", BellaTo.Utils.Settings.UserId);
            Assert.Equal(0, app.Server.Requests.Skip(requests).Count(r => r.Contains("/Events") || r.Contains("/token")));

            // The sign-out dropped the token: the next start asks for a sign-in again.
            app.Quit();
            BellaTo.Utils.Settings.NotificationRegistrationId = "reg-u-ben";
            Assert.Contains("(WelcomePage)", app.Start());
        }
    }
}
