/*
 * Drives the resident app's building chooser through AppSession, whose Screen is the current page
 * rendered as text. The first test picks the second building and checks that its id and name reach
 * Settings and that the lists shown after sign-in come from that building. The second test checks
 * that Continue refuses an empty choice and that cancelling the popup keeps the earlier pick.
 */
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 4: choose a building (page and popup); the choice is stored and used.</summary>
    public class ChooseBuildingTests
    {
        [Fact]
        public void SecondBuildingChosen_IsStoredAndUsedAfterSignIn()
        {
            using var app = new AppSession();
            app.Tap("tap: city");
            Assert.Contains("(ChooseBuildingPopupPage)", app.Screen);
            Assert.Contains("item: Harbor Lofts", app.Screen);
            app.Tap("item: Market Tower");
            Assert.Contains("entry \"Choose your building\": Market Tower", app.Screen);
            Assert.Contains("(WelcomePage)", app.Tap("button: Continue"));
            // Settings is read straight off the type, so the chosen id and name are still there
            // for the sign-in below.
            Assert.Equal("b-tower", BellaTo.Utils.Settings.BuildingId);
            Assert.Equal("Market Tower", BellaTo.Utils.Settings.BuildingName);

            app.LogIn("eve@example.com");
            Assert.Contains("Lunch and Learn", app.Screen);
            Assert.DoesNotContain("Mat Pilates", app.Screen);
            Assert.Contains("See you at the lunch-and-learn", app.Tap("tab: Feed"));
            Assert.DoesNotContain("rooftop garden", app.Screen);
            Assert.Contains("item: Catering", app.Tap("tab: Services"));
            Assert.DoesNotContain("Dog Walking", app.Screen);
        }

        [Fact]
        public void ContinueNeedsAChoice_CancelKeepsTheChoice()
        {
            using var app = new AppSession();
            app.Tap("button: Continue");
            Assert.Contains("(ChooseBuildingPage)", app.Screen);
            Assert.Contains("Please choose a building.", app.Screen);
            // Continue with nothing chosen leaves the page in place, with the message, and stores
            // no building id.
            Assert.Equal("", BellaTo.Utils.Settings.BuildingId);

            // The empty-labelled tap opens the chooser from its blank entry. The second one
            // reopens it after Harbor Lofts is set, so that CANCEL can be checked against a choice
            // that is already made.
            app.Tap("tap: ");
            app.Tap("item: Harbor Lofts");
            app.Tap("tap: ");
            Assert.Contains("(ChooseBuildingPopupPage)", app.Screen);
            app.Tap("tap: CANCEL");
            Assert.Contains("entry \"Choose your building\": Harbor Lofts", app.Screen);
            Assert.Contains("(WelcomePage)", app.Tap("button: Continue"));
            Assert.Equal("b-harbor", BellaTo.Utils.Settings.BuildingId);
        }
    }
}
