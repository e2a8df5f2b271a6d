/*
 * Drives the Account tab through AppSession as a person would, and after each action checks both
 * the rendered screen text and the stub server's state. Most tests start from SignedIn; the terms
 * test stops on the Login page first, because the Terms and Privacy links are there. Fields are
 * found by the text on their screen line, so a step that changes the screen must come before the
 * step that looks for its lines. Request counts from app.Requests show which actions must stay
 * local and never reach the server.
 */
using System;
using System.IO;
using System.Linq;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.ViewModels;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 9: the Account tab (the Multifamily build): profile, edit profile, password, notifications, feedback, about, logout.</summary>
    public class AccountTests
    {
        /// <summary>
        /// Bytes written to a file and picked as the new profile photo; the test later requires the
        /// server to hold exactly these bytes for the user's new image.
        /// </summary>
        static readonly byte[] Photo = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");

        /// <summary>
        /// The order is required: a new install shows Welcome only after a building is chosen, and
        /// the Account tab exists only once login has opened the tabbed pages.
        /// </summary>
        static AppSession SignedIn()
        {
            var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.Tap("tab: Account");
            return app;
        }

        /// <summary>Types into the entry on the line after the label.</summary>
        static void TypeAfter(AppSession app, string label, string text) => app.Run($"type {app.Number(label) + 1} {text}");

        [Fact]
        public void ResidentEditsProfileWithPhoto_ChangesPassword_TogglesNotifications_SendsFeedback_LogsOut()
        {
            // Disposal at the end of the method stops the host and the server even when an
            // assertion fails.
            using var app = SignedIn();
            app.Tap("View profile");
            Assert.Contains("(ProfilePage)", app.Screen);
            foreach (var line in new[] { "Ben Carter", "Email: ben@example.com", "Phone: 4155550177", "Apartment: 7A" })
                Assert.Contains(line, app.Screen);
            // Before the edit, the profile image path points at the user's seeded image.
            Assert.Contains("/images/user-ben", app.PageModel<ProfilePageViewModel>().Profile.ImagePath);

            app.Tap("button: Edit");
            // The file goes into DataFolder, the session's own storage; the host's photo command
            // is given its path before the avatar and the Pick photo button are tapped.
            var path = Path.Combine(app.DataFolder, "photo.png");
            File.WriteAllBytes(path, Photo);
            app.Run("photo " + path);
            app.Tap("tap: user-ben");
            app.Tap("button: Pick photo");
            // Entries with an empty label are found by the value they hold, so each one must be
            // located before it is changed.
            app.Type("entry \"\": Carter", "Carter-Hale");
            app.Type("entry \"\": 4155550177", "4155550999");
            // The date fields are found through their label line, because the entry sits on the
            // line after it.
            TypeAfter(app, "Moved In*", "06/01/2024");
            TypeAfter(app, "Lease Expires*", "05/31/2028");
            TypeAfter(app, "What made you choose", "The gym");
            app.Tap("button: Save");
            Assert.Contains("(ProfilePage)", app.Screen);
            foreach (var line in new[] { "Ben Carter-Hale", "Phone: 4155550999", "Moved in: 06/01/2024", "Lease expires: 05/31/2028" })
                Assert.Contains(line, app.Screen);
            string image;
            // The user's fields, its image id and the stored bytes are all read inside one lock,
            // so they come from a single state of the server.
            lock (app.Server.State)
            {
                var ben = app.Server.State.User("u-ben");
                Assert.Equal(("Carter-Hale", "4155550999", "The gym"), (ben.LastName, ben.PhoneNumber, ben.BuildingChooseReason));
                Assert.Equal(Photo, app.Server.State.Images[ben.Image].Bytes);
                image = ben.Image;
            }
            // The profile page's image path now carries the new image id, which shows the page
            // took the saved profile.
            Assert.Contains("/images/" + image, app.PageModel<ProfilePageViewModel>().Profile.ImagePath);

            // A refused profile update keeps the page, and the new photo is not sent on its own.
            app.Tap("button: Edit");
            app.Run("photo " + path);
            app.Tap("tap: " + image);
            app.Tap("button: Pick photo");
            // The server refuses this email, so Save must leave the edit page on screen.
            app.Type("entry \"\": ben@example.com", "dan@example.com");
            Assert.Contains("(EditProfilePage)", app.Tap("button: Save"));
            // Comparing the image to the id saved earlier proves that no second upload happened
            // when the update failed.
            lock (app.Server.State)
                Assert.Equal(("ben@example.com", image), (app.Server.State.User("u-ben").Email, app.Server.State.User("u-ben").Image));
            // Two backs close the edit page and then the profile page, returning to Account.
            app.Run("back");
            app.Run("back");

            app.Tap("Change Password");
            TypeAfter(app, "Current password", AppSession.Password);
            TypeAfter(app, "New password", "newpass99");
            TypeAfter(app, "Confirm new password", "newpass99");
            Assert.Contains("Your password has been changed", app.Tap("button: Save"));
            // The success message comes first, and the return to Account follows later, so the
            // test polls for it.
            Assert.Contains("(AccountPage)", app.ShowUntil("(AccountPage)"));
            lock (app.Server.State)
                Assert.Equal("newpass99", app.Server.State.User("u-ben").Password);

            app.Tap("Notifications");
            // Each switch tap reaches the server at once: one tap sets PushTurnedOn to true and
            // the next sets it to false.
            app.Tap("switch: off");
            Assert.Contains("switch: on", app.Screen);
            lock (app.Server.State)
                Assert.True(app.Server.State.User("u-ben").PushTurnedOn);
            app.Tap("switch: on");
            lock (app.Server.State)
                Assert.False(app.Server.State.User("u-ben").PushTurnedOn);
            app.Run("back");

            app.Tap("Feedback to Northbay");
            app.Type("editor", "The gym is great");
            app.Tap("button: Submit");
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Feedback, f => f.UserId == "u-ben" && f.Text == "The gym is great");
            app.Run("back");

            app.Tap("tap: Log out");
            // Cancelling the confirmation keeps the stored user id.
            app.Tap("CANCEL");
            Assert.Contains("(AccountPage)", app.Screen);
            Assert.Equal("u-ben", BellaTo.Utils.Settings.UserId);
            app.Tap("tap: Log out");
            Assert.Contains("(WelcomePage)", app.Tap("LOG OUT"));
            Assert.Equal("", BellaTo.Utils.Settings.UserId);
            // After logout, Welcome is the root, so back has nothing to pop and no tabs remain.
            Assert.Contains("back not handled", app.Run("back"));
            Assert.DoesNotContain("tab:", app.Screen);

            // The token went with the user: a new start asks for a sign-in, which takes the new password.
            app.Quit();
            // Quit keeps DataFolder and Start reuses it. Reaching Welcome rather than the tabs
            // shows that the saved token was cleared with the user.
            Assert.Contains("(WelcomePage)", app.Start());
            Assert.Contains("(EventsPage)", app.LogIn("ben@example.com", "newpass99"));
        }

        [Fact]
        public void ChangePassword_WrongCurrentIsRefused_RulesStopTheRestBeforeTheServer()
        {
            // This test uses three attempts but allows only one server request: just the first
            // attempt is sent, and the two local rule checks must stop the others.
            using var app = SignedIn();
            app.Tap("Change Password");
            TypeAfter(app, "Current password", "wrongpass1");
            TypeAfter(app, "New password", "newpass99");
            TypeAfter(app, "Confirm new password", "newpass99");
            // The server's refusal reaches the screen as the general error (the app keeps only the status).
            Assert.Contains("Something went wrong. Please let Brightway know via app or email.", app.Tap("button: Save"));
            // One request: the wrong current password is refused by the server, not by the app.
            Assert.Equal(1, app.Requests("POST /api/v3/Account/password/change"));
            lock (app.Server.State)
                Assert.Equal(AppSession.Password, app.Server.State.User("u-ben").Password);
            // Polls for at most 6 s (30 × 200 ms) until the error text leaves the screen, so the
            // following TypeAfter calls number the form's lines rather than the message's.
            for (var i = 0; i < 30 && app.Run("show").Contains("Something went wrong"); i++)
                System.Threading.Thread.Sleep(200);

            TypeAfter(app, "Current password", AppSession.Password);
            TypeAfter(app, "New password", "abc");
            TypeAfter(app, "Confirm new password", "abc");
            // "abc" has 3 characters, under the 6 the form requires.
            Assert.Contains("New password must be not less than 6 characters long.", app.Tap("button: Save"));
            TypeAfter(app, "New password", "newpass99");
            TypeAfter(app, "Confirm new password", "newpass98");
            Assert.Contains("Passwords do not match", app.Tap("button: Save"));
            // Still one request: neither local refusal reached the server.
            Assert.Equal(1, app.Requests("POST /api/v3/Account/password/change"));
        }

        [Fact]
        public void InvalidProfileAndEmptyFeedback_AreNotSent()
        {
            using var app = SignedIn();
            app.Tap("View profile");
            app.Tap("button: Edit");
            // "123" has 3 characters, short of the 10 to 15 the phone rule allows.
            app.Type("entry \"\": 4155550177", "123");
            app.Tap("button: Save");
            Assert.Contains("(EditProfilePage)", app.Screen);
            Assert.Contains("Phone number should be 10-15 characters long.", app.Screen);
            // Ben has no tenancy dates yet: the Multifamily form requires them.
            Assert.Contains("Date is required", app.Screen);
            // No profile update is sent while any field fails its rule.
            Assert.Equal(0, app.Requests("PUT /api/v3/profile"));
            app.Run("back");
            app.Run("back");

            app.Tap("Feedback to Northbay");
            // Whitespace-only text counts as empty: Submit stays disabled, and tapping it sends
            // nothing.
            app.Type("editor", "   ");
            app.Tap("button: Submit (disabled)");
            Assert.Equal(0, app.Requests("POST /api/v3/application/feedback"));
        }

        [Fact]
        public async System.Threading.Tasks.Task TermsAndPrivacyOpenTheirPages_AboutFaqFromTheServer()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.Tap("button: Log in");
            // Terms and privacy (on the Login page) open in the phone's browser.
            var error = Console.Error;
            var opened = new StringWriter();
            Console.SetError(opened);
            try
            {
                app.Tap("tap: Terms of Service");
                app.Tap("tap: Privacy Policy");
            }
            finally
            {
                Console.SetError(error);
            }
            Assert.Contains("[host] open https://www.wellness.example/terms", opened.ToString());
            Assert.Contains("[host] open https://www.company.example/Privacy", opened.ToString());

            app.Type("entry \"Email*\"", "ben@example.com");
            app.Type("entry \"Password*\"", AppSession.Password);
            app.Tap("button: Log in");
            app.Tap("tab: Account");
            Assert.Contains("== About (AboutPage) ==", app.Tap("tap: About"));
            // The About page shows only its title; the FAQ the shared library fetches:
            var faq = (await ((Prism.PrismApplicationBase)app.App).Container.Resolve<IFaqInteractor>().GetFaq()).Data.ToList();
            // The FAQ has four entries; the second one (index 1) is checked in full.
            Assert.Equal(4, faq.Count);
            Assert.Equal(("Can I bring a guest?", "Yes: once you attend, add your guest's name and email on the event."), (faq[1].Question, faq[1].Answer));
        }
    }
}
