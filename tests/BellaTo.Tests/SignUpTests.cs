/*
 * Sign-up tests that run the two-step form against the session's server and then read the stored
 * user back from server state. StepOne opens Sign up and fills step one. It can first write a
 * photo into the session's data folder and hand its path to the picker. Each test then goes on to
 * step two and the confirmation page, or to the refusals step one gives before and after the
 * server's email check.
 */
using System;
using System.IO;
using System.Linq;
using BellaTo.Utils.Enums;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 3: sign up in two steps (the Multifamily build), then email confirmation.</summary>
    public class SignUpTests
    {
        /// <summary>Welcome, Sign up, step one with a photo from the gallery.</summary>
        static string StepOne(AppSession app, string firstName, string email, string confirmPassword, byte[] photo = null)
        {
            // Choosing a building first brings up Welcome, where Sign up is.
            app.ChooseBuilding();
            app.Tap("button: Sign up");
            if (photo != null)
            {
                var path = Path.Combine(app.DataFolder, "photo.png");
                File.WriteAllBytes(path, photo);
                // The path goes to the session's "photo" command before the picker opens; the
                // first test checks the server stores these same bytes.
                app.Run("photo " + path);
                app.Tap("ProfilePhoto");
                app.Tap("button: Pick photo");
            }
            // A null first name leaves the field empty, which the second test uses to get "First
            // Name is incorrect."
            if (firstName != null)
                app.Type("entry \"First Name*\"", firstName);
            app.Type("entry \"Last Name*\"", "Quinn");
            app.Type("entry \"Email*\"", email);
            app.Type("entry \"Password*\"", "Secret123!");
            app.Type("entry \"Confirm Password*\"", confirmPassword);
            // Returns the screen after Continue, so callers can assert which page it reached.
            return app.Tap("button: Continue");
        }

        /// <summary>On a phone set to a day-first culture: the form's dates are still month first.</summary>
        [Fact]
        public void NewResidentSignsUpWithPhoto_ConfirmationResendsTheMail()
        {
            using var app = new AppSession();
            // The phone's UI thread keeps the device's culture; the app's US default reaches only the other threads.
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-GB")).Wait();
            // Fixed photo bytes; the test only compares them byte for byte with what the server
            // stores.
            var photo = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");
            Assert.Contains("(StepTwoPage)", StepOne(app, "Nora", "nora@example.com", "Secret123!", photo));

            app.Tap("tap: Female");
            app.Type("entry \"Apartment*\"", "4C");
            // Read day first, "03/15/2022" would have month 15; the server's 2022-03-15 shows the
            // form still parses month first under en-GB.
            app.Type("entry \"Moved In*", "03/15/2022");
            app.Type("entry \"Lease Expires*", "03/15/2030");
            app.Type("entry \"What Made You Choose", "The rooftop");
            app.Type("entry \"Where You Work\"", "City Library");
            app.Type("entry \"Phone Number*\"", "5551234567");
            // Month first, this is July 4, matching the 1990-07-04 asserted below.
            app.Type("entry \"Birthday", "07/04/1990");
            Assert.Contains("(EmailConfirmationPage)", app.Tap("button: Sign up"));
            Assert.Contains("nora@example.com", app.Screen);

            app.Tap("button: Resend Email");
            Assert.Contains("Email has been resent successfully", app.Screen);
            lock (app.Server.State)
            {
                var user = app.Server.State.UserByEmail("nora@example.com");
                Assert.Equal(("RESIDENT", "b-harbor", "Nora", "Quinn", "Secret123!"), (user.Role, user.BuildingId, user.FirstName, user.LastName, user.Password));
                Assert.Equal(("4C", "The rooftop", "City Library", "5551234567", Gender.Female), (user.Address.Apartment, user.BuildingChooseReason, user.WorkPlace, user.PhoneNumber, user.Gender));
                // MovedIn and LeaseExpires are nullable and compared through ?.Date, dropping any
                // time part; Birthday is compared whole.
                Assert.Equal((new DateTime(1990, 7, 4), new DateTime(2022, 3, 15), new DateTime(2030, 3, 15)), (user.Birthday, user.MovedIn?.Date, user.LeaseExpires?.Date));
                Assert.Equal(photo, app.Server.State.Images[user.Image].Bytes);
                Assert.False(user.EmailConfirmed);
                // Two mails: one from sign-up and one from the single resend counted below.
                Assert.Equal(2, app.Server.State.Mails.Count(m => m.To == "nora@example.com"));
            }
            Assert.Equal(1, app.Requests("POST /api/v3/Account/resendregisteremail"));
        }

        [Fact]
        public void StepOneRefusesDifferingPasswordsAndEmptyFirstName_ThenATakenEmail()
        {
            using var app = new AppSession();
            // No photo, no first name and a differing confirmation: Continue stays on step one.
            Assert.Contains("(StepOnePage)", StepOne(app, null, "zed@example.com", "Other123!"));
            Assert.Contains("Passwords do not match", app.Screen);
            Assert.Contains("First Name is incorrect.", app.Screen);
            Assert.Contains("To ensure community, a profile picture is required", app.Screen);
            // Local checks fail before the email check, so the server is not asked.
            Assert.Equal(0, app.Requests("GET /api/v3/Account/emailexists"));

            // Three bytes are enough for the required-picture check to pass.
            File.WriteAllBytes(Path.Combine(app.DataFolder, "photo.png"), new byte[] { 1, 2, 3 });
            app.Run("photo " + Path.Combine(app.DataFolder, "photo.png"));
            app.Tap("ProfilePhoto");
            app.Tap("button: Pick photo");
            app.Type("entry \"First Name*\"", "Nora");
            // An address the server already holds, so the email check reports it as taken.
            app.Type("entry \"Email*\"", "ben@example.com");
            // Password keeps "Secret123!" from StepOne; only the confirmation needs retyping.
            app.Type("entry \"Confirm Password*\"", "Secret123!");
            Assert.Contains("Account already exists", app.Tap("button: Continue"));
            Assert.Contains("(StepOnePage)", app.Tap("button: OK"));
            Assert.Equal(1, app.Requests("GET /api/v3/Account/emailexists"));
            // A taken email stops the flow before registration.
            Assert.Equal(0, app.Requests("POST /api/v3/account/register"));
        }
    }
}
