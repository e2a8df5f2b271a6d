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
    }
}
