/*
 * Signs in, opens the log page from the Account tab and matches the logged calls by method, URL
 * and status. It then clears the log and checks that later API calls are listed again while the
 * Places lookups never are.
 */
using System.Threading.Tasks;
using BellaTo.Domain.Interactor.Abstract;
using Prism;
using Prism.Ioc;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 11: the log page lists the HTTP calls the app made.</summary>
    public class LogPageTests
    {
        [Fact]
        public async Task LogListsTheCalls_ClearEmptiesIt()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.Tap("tab: Account");
            app.Tap("tap: Log");
            Assert.Contains("(LogPage)", app.Screen);
            // The token call carries the chosen building as a query parameter. The server's port
            // varies between runs, hence \d+.
            Assert.Matches(@"POST http://127\.0\.0\.1:\d+/api/v3/token\?buildingId=b-harbor 200 OK", app.Screen);
            Assert.Matches(@"GET http://\S+/api/v3/profile 200 OK", app.Screen);
            Assert.Matches(@"GET http://\S+/api/v3/Events\?.* 200 OK", app.Screen);

            app.Tap("button: Clear file");
            // Clearing removes every logged API line.
            Assert.DoesNotContain("/api/v3/", app.Screen);

            // The Places client has no log handler: its calls reach the server but not the log.
            var places = await ((PrismApplicationBase)app.App).Container.Resolve<ILocationInteractor>().GetPlaces("Harbor");
            Assert.True(places.IsSuccessful);
            Assert.True(app.Requests("GET /maps/api/place/autocomplete") > 0);

            // The Feed visit makes a fresh Post request, and the log is then reopened so that it
            // shows the newer calls.
            app.Tap("tab: Feed");
            app.Tap("tab: Account");
            app.Run("back");
            app.Tap("tap: Log");
            Assert.Matches(@"GET http://\S+/api/v3/Post\?.* 200 OK", app.Screen);
            Assert.DoesNotContain("/maps/", app.Screen);
        }
    }
}
