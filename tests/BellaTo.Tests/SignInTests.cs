/*
 * Sign-in tests that drive an AppSession through the login screens and check the screen text, the
 * stored Settings.UserId, the server's mails and how many requests reached each endpoint. Each
 * test starts with a new session, disposed at its end. Request counts are cumulative for the
 * session, so later asserts compare against what earlier steps already sent.
 */
using System.Linq;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 2: sign in, and forgot password.</summary>
    public class SignInTests
    {
        [Fact]
        public void ResidentSignsIn_LandsOnEventsWithUserId()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            Assert.Contains("(EventsPage)", app.Screen);
            Assert.Contains("tab: Events (selected)", app.Screen);
            // The signed-in user's id is stored in settings as well as shown on screen.
            Assert.Equal("u-ben", BellaTo.Utils.Settings.UserId);
            // Exactly one token request: one sign-in, one call.
            Assert.Equal(1, app.Requests("POST /api/v3/token"));
        }

        [Fact]
        public void RefusedSignIns_StayOnLoginWithTheirError()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com", "wrong");
            Assert.Contains("(LoginPage)", app.Screen);
            Assert.Contains("The user name or password is incorrect.", app.Screen);

            // An empty email keeps Log in disabled: nothing reaches the server.
            app.Type("entry \"Email*\"", " ");
            app.Tap("button: Log in (disabled)");
            Assert.Contains("(LoginPage)", app.Screen);
            // Still 1, from the refused wrong-password attempt; the disabled button sent nothing.
            Assert.Equal(1, app.Requests("POST /api/v3/token"));

            // A manager is not a resident.
            app.Type("entry \"Email*\"", "morgan@example.com");
            // The session's shared password, so this refusal comes from the account's role and not
            // its credentials.
            app.Type("entry \"Password*\"", AppSession.Password);
            app.Tap("button: Log in");
            Assert.Contains("(LoginPage)", app.Screen);
            Assert.Contains("Please, use residents credentials.", app.Screen);
            // The refused manager stores no user id.
            Assert.Equal("", BellaTo.Utils.Settings.UserId);
            app.Quit();
            // After a restart the app opens on Welcome: the refused sign-in left no session
            // behind.
            Assert.Contains("(WelcomePage)", app.Start());
        }

        [Fact]
        public void UnconfirmedResident_GoesToEmailConfirmationWithTheEmail()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("cleo@example.com");
            Assert.Contains("(EmailConfirmationPage)", app.Screen);
            Assert.Contains("cleo@example.com", app.Screen);

            // Resend goes to that email.
            app.Tap("button: Resend Email");
            // Server state is read under a lock on that state object, as in every test here, since
            // the server side shares it.
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Mails, m => m.To == "cleo@example.com");
        }

        [Fact]
        public void ForgotPassword_ValidatesTheEmailThenSendsTheReset()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.Tap("button: Log in");
            app.Tap("tap: Forgot Password?");
            Assert.Contains("(ResetPasswordPage)", app.Screen);

            // An address without a domain suffix is refused on the page, so no forgotpassword
            // request is sent.
            app.Type("entry \"Email\"", "ben@example");
            app.Tap("button: Send");
            Assert.Contains("Email is incorrect.", app.Screen);
            Assert.Equal(0, app.Requests("PUT /api/v3/Account/forgotpassword"));

            app.Type("entry \"Email\"", "ben@example.com");
            app.Tap("button: Send");
            Assert.Contains("(ResetPassewordPopupPage)", app.Screen);
            Assert.Contains("Please, check email", app.Screen);
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Mails, m => m.To == "ben@example.com" && m.Subject == "Reset your password");
        }
    }
}
