/*
 * Covers the Building and Services tabs and the building info call for the b-harbor building. The
 * first test opens app attributes of different types, opens a concierge service, adds a service on
 * the server and pulls to refresh, then reads building info straight from the interactor. The
 * second test restarts the app with the server stopped and brings a new StubServer up on the same
 * port for Retry. It then changes an attribute's type on the server to check the mismatch message.
 */
using System;
using System.Linq;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.ViewModels.Services;
using BellaTo.Server;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 8: my building (app attributes), building info, community team, concierge services.</summary>
    public class MyBuildingTests
    {
        [Fact]
        public async System.Threading.Tasks.Task AttributesOpenByType_ServicesOpenAndRefresh_BuildingInfoMapsTheAddress()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");

            app.Tap("tab: Building");
            // Each category row shows its name followed by its attributes.
            Assert.Contains("item: Resident Services | Pay Rent | Maintenance Request", app.Screen);
            Assert.Contains("item: Community | Community Team | Resident Guide", app.Screen);
            Assert.Contains("item: Getting Around | Ride Share Discount", app.Screen);
            // attr-rent opens its link in a web view, while attr-team opens the team page, which
            // is backed by a GET /api/v3/AppAttribute request.
            app.Tap("tap: attr-rent");
            Assert.Contains("Pay Rent", app.Screen);
            Assert.Contains("web: https://example.com/harbor/pay-rent", app.Screen);
            app.Run("back");
            app.Tap("tap: attr-team");
            Assert.Contains("(CommunityTeamPage)", app.Screen);
            Assert.Contains("item: Morgan Blake", app.Screen);
            Assert.Contains("GET /api/v3/AppAttribute", app.Server.Requests);
            app.Run("back");

            app.Tap("tab: Services");
            Assert.Contains("item: Dry Cleaning", app.Screen);
            // The service order is checked through the page's view model, where the last segment
            // of each ImagePath URI is the service id.
            Assert.Equal(new[] { "service-dry-cleaning", "service-dog-walking", "service-house-cleaning" },
                app.PageModel<ConciergePageViewModel>().Services.Select(s => new Uri(s.ImagePath).Segments.Last()));
            app.Tap("tap: Dog Walking");
            Assert.Contains("web: https://example.com/services/dog-walking", app.Screen);
            app.Run("back");
            lock (app.Server.State)
                app.Server.State.Buildings.Single(b => b.Id == "b-harbor").Services.Add(new ServiceRecord { Name = "Window Washing", Uri = "https://example.com/services/windows" });
            app.Tap("pull to refresh");
            Assert.Contains("item: Window Washing", app.Screen);
            // The refresh has finished: the pull label is back and the "(refreshing)" marker is
            // gone.
            Assert.Contains("pull to refresh", app.Screen);
            Assert.DoesNotContain("(refreshing)", app.Screen);

            // No resident screen shows the building info: the interactor's answer, as a screen would get it.
            var info = (await ((Prism.PrismApplicationBase)app.App).Container.Resolve<IBuildingInteractor>().GetBuildingInfo("b-harbor")).Data;
            Assert.Equal(("Harbor Lofts", "1200 Harbor Way, Oakland, CA"), (info.Name, info.Address));
            Assert.StartsWith("Residents park on levels P1 and P2", info.Parking);
            Assert.Equal(("Your fob opens the lobby, garage and amenity doors.", "Quiet hours are 10pm to 7am."), (info.BuildingAccess, info.GeneralNotes));
        }

        [Fact]
        public void NoServerShowsTheErrorState_RetryLoadsOnceTheServerRuns()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            // The app is quit before the server stops, so the restart finds no server. The port is
            // kept for the new server.
            app.Quit();
            var port = new Uri(app.Server.BaseUrl).Port;
            app.Server.Stop();

            app.Start();
            app.Tap("tab: Building");
            Assert.Contains("button: Retry", app.Screen);
            Assert.DoesNotContain("item:", app.Screen);
            // The new server listens on the old port, so the app's base URL reaches it again. The
            // finally block stops it even when an assertion fails.
            var server = StubServer.Start(port);
            try
            {
                app.Tap("button: Retry");
                Assert.Contains("item: Resident Services | Pay Rent | Maintenance Request", app.ShowUntil("item: Resident Services"));
                // Exactly one categories request was made, so Retry loaded the list once.
                Assert.Equal(1, server.Requests.Count(r => r.StartsWith("GET /api/v3/AppAttribute/categories")));

                // The team's type changed on the server since the list loaded: the page says so and shows no team.
                lock (server.State)
                    server.State.Buildings.Single(b => b.Id == "b-harbor").AppAttributeCategories.SelectMany(c => c.AppAttributes).Single(a => a.Id == "attr-team").Type = 1;
                Assert.Contains("Content not Found !!!", app.Tap("tap: attr-team"));
                Assert.DoesNotContain("NullReferenceException", app.Tap("button: OK"));
                Assert.DoesNotContain("item: Morgan Blake", app.Screen);
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
