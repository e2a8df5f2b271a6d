using System.Linq;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 6: paid events, cards and credits.</summary>
    public class PaymentsTests
    {
        /// <summary>
        /// Each card entry is found by its placeholder text.
        /// </summary>
        const string CardNumber = "entry \"0000 0000 0000 0000\"", Expiry = "entry \"MM/YY\"", Cvv = "entry \"123\"";

        static void FillCard(AppSession app, string number, string expiry, string cvv)
        {
            app.Type(CardNumber, number);
            app.Type(Expiry, expiry);
            app.Type(Cvv, cvv);
        }

        [Fact]
        public void PaidEventWithoutCard_AddsCardThenPaysWithIt()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            // Offset 1 leads to the event details, which have the Reserve button. The other tests
            // pass 2 and land straight in the payment flow.
            app.TapBelow("Cooking Class: Fresh Pasta", 1);
            Assert.Contains("(ChoosePaymentMethodPopupPage)", app.Tap("button: Reserve"));
            Assert.Contains("(AddCreditCardPopupPage)", app.Tap("tap: Add"));
            // The MM/YY entry reads "1230" as 12/30, and the CVV has three digits.
            FillCard(app, "4242424242424242", "1230", "123");
            app.Tap("button: Confirm");
            app.Tap("tap: Credit Card: xxxx-4242");
            Assert.Contains("(ConfirmPaymentMethodPage)", app.Tap("button: Confirm"));
            app.Tap("button: Confirm");
            Assert.Contains("Your payment has been completed successfully.", app.Screen);
            Assert.Contains("(EventDetailsPage)", app.Screen);
            Assert.Contains("button: Reserved", app.Screen);
            lock (app.Server.State)
            {
                Assert.Equal("4242", app.Server.State.UserByEmail("ben@example.com").Card.Last4);
                Assert.Equal(50, app.Server.State.UserByEmail("ben@example.com").Credits);
                // The card paid the 15, so the credits stay at 50, and the payment record keeps
                // both the amount and the card's last four digits.
                Assert.Equal(15, app.Server.State.Events.Single(e => e.Id == "e-cooking").Attendees.Single(a => a.ResidentId == "u-ben").PaidAmount);
                var payment = app.Server.State.Payments.Single(p => p.UserId == "u-ben");
                Assert.Equal((15d, "4242"), (payment.FromCard, payment.CardLast4));
            }
        }

        [Fact]
        public void CardRules_StopBeforeToken_RefusedTokenAttachesNothing()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.TapBelow("Cooking Class: Fresh Pasta", 2);
            app.Tap("tap: Add");
            // The page refuses "0120" in the MM/YY entry and refuses the two-digit CVV, so no
            // token request is made.
            FillCard(app, "4242424242424242", "0120", "12");
            app.Tap("button: Confirm");
            Assert.Contains("Expire Date is incorrect", app.Screen);
            Assert.Contains("CVV/CVC is incorrect", app.Screen);
            Assert.Equal(0, app.Requests("POST /v1/tokens"));

            // The number is only required to be there: the payment service refuses a short one, and no card is attached.
            FillCard(app, "424", "1230", "123");
            app.Tap("button: Confirm");
            Assert.Contains("(AddCreditCardPopupPage)", app.Screen);
            Assert.Contains("button: OK", app.Screen);
            // One token request was made and refused, the attach call never followed, and the
            // popup stays open with an OK dialog.
            Assert.Equal(1, app.Requests("POST /v1/tokens"));
            Assert.Equal(0, app.Requests("POST /api/v3/Account/card/attach"));
            lock (app.Server.State)
                Assert.Null(app.Server.State.UserByEmail("ben@example.com").Card);
        }

        [Fact]
        public void EventDeletedBeforeThePaymentIsConfirmed_IsReportedWithTheLoadingDialogClosed()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.TapBelow("Cooking Class: Fresh Pasta", 2);
            Assert.Contains("(ConfirmPaymentMethodPage)", app.Tap("button: Confirm"));
            lock (app.Server.State)
                app.Server.State.Events.RemoveAll(e => e.Id == "e-cooking");
            Assert.Contains("Unfortunately, this event is already deleted.", app.Tap("button: Confirm"));
            Assert.DoesNotContain("Loading...", app.Screen);
        }

        [Fact]
        public void CreditsPayTheEvent_CancellingRefundsThemToReserveMoney()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.TapBelow("Cooking Class: Fresh Pasta", 2);
            Assert.Contains("Pay for the event with Available Credits:", app.Tap("button: Confirm"));
            app.Tap("button: Confirm");
            app.Tap("button: OK");
            lock (app.Server.State)
                Assert.Equal(35, app.Server.State.UserByEmail("ben@example.com").Credits);
            app.Tap("tab: Account");
            Assert.Contains("$35", app.Tap("tap: Payments"));
            app.Tap("tap: back_black");
            app.Tap("tab: Events");

            // The event is now reserved, so the same offset brings up the cancellation prompt
            // instead of payment.
            Assert.Contains("Confirm your cancellation?", app.TapBelow("Cooking Class: Fresh Pasta", 2));
            Assert.Contains("(ReserveMoneyPage)", app.Tap("tap: Confirm"));
            Assert.Contains("$50", app.Tap("tap: View Available Credits"));
            lock (app.Server.State)
            {
                // The refund restores the 15, giving 50 again, and the payment record still shows
                // 15 taken from credits.
                Assert.Equal(50, app.Server.State.UserByEmail("ben@example.com").Credits);
                Assert.Equal(15, app.Server.State.Payments.Single(p => p.UserId == "u-ben").FromCredits);
            }
        }

        [Fact]
        public void PaymentsPage_ChangesThenDeletesTheCard()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("dan@example.com");
            app.Tap("tab: Account");
            Assert.Contains("****     4242", app.Tap("tap: Payments"));
            app.Tap("tap: options");
            Assert.Contains("Change Card", app.Tap("button: Change"));
            FillCard(app, "5555555555554444", "0931", "321");
            // The card ending 4242 is replaced by one ending 4444. The masked number and the
            // server's Last4 both change.
            Assert.Contains("****     4444", app.Tap("button: submit_black"));
            lock (app.Server.State)
                Assert.Equal("4444", app.Server.State.UserByEmail("dan@example.com").Card.Last4);

            app.Tap("tap: options");
            app.Tap("button: Delete");
            // Accepting the delete prompt leaves the page empty and the server's Card null.
            Assert.Contains("You haven't added any payment cards yet.", app.Tap("tap: Accept"));
            lock (app.Server.State)
                Assert.Null(app.Server.State.UserByEmail("dan@example.com").Card);
        }
    }
}
