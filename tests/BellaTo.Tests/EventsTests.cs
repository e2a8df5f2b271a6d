/*
 * Exercises the Events tab through AppSession and checks both the rendered screen and the server's
 * state, always reading that state under a lock on it. The first test covers loading more of the
 * list, attending, the attendee list, adding a guest on the way to declining, and the final
 * decline. The second test covers the appointments filter, declining an appointment, a full event
 * refused before any request, and a refresh made while the server is stopped.
 */
using System.Linq;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 5: events, their details, attendance, attendees and guests.</summary>
    public class EventsTests
    {
        [Fact]
        public void ListLoadsMore_AttendShowsAttendees_GuestAdded_ThenDeclined()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            // The first page holds Wine & Paint Night but not Resident Brunch. The "show" run
            // returns a screen on which the list has loaded more items.
            Assert.Contains("Wine & Paint Night | 7:00 PM - 9:00 PM | Cost:  | $25 | Reserve", app.Screen);
            Assert.DoesNotContain("Resident Brunch", app.Screen);
            Assert.Contains("Resident Brunch", app.Run("show"));

            app.TapBelow("Sunrise Yoga", 1);
            app.Tap("button: Attend");
            Assert.Contains("button: Attending", app.Screen);
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Events.Single(e => e.Id == "e-yoga").Attendees, a => a.ResidentId == "u-ben" && a.Guest == null);
            Assert.Contains("item: Dan Reyes", app.Tap("tap: Who's going"));
            Assert.Contains("item: Ben Carter", app.Screen);
            app.Tap("tap: back_black");

            // Declining first offers the guest page; its rules stop a bad guest before anything is sent.
            Assert.Contains("(AddGuestPage)", app.Tap("button: Decline"));
            Assert.Contains("First Name is required.", app.Tap("button: Add"));
            app.Type("entry \"First Name*\"", "Gina");
            app.Type("entry \"Last Name*\"", "Guest");
            app.Type("entry \"Email", "gina@");
            Assert.Contains("Email is incorrect.", app.Tap("button: Add"));
            // Neither failed rule reached the server: the missing first name and the malformed
            // email were both caught on the page.
            Assert.Equal(0, app.Requests("POST /api/v3/events/guest"));
            app.Type("entry \"Email", "gina@example.com");
            // With a valid guest the server at once lists the attendance with that guest's email,
            // and the decline prompt opens. Discard backs out of it, so the next Decline starts
            // again from the guest page. That page is then left with back_black, and Confirm
            // completes the decline.
            Assert.Contains("-- Decline Event --", app.Tap("button: Add"));
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Events.Single(e => e.Id == "e-yoga").Attendees, a => a.ResidentId == "u-ben" && a.Guest?.Email == "gina@example.com");
            app.Tap("button: Discard");

            app.Tap("button: Decline");
            app.Tap("tap: back_black");
            Assert.Contains("(EventsPage)", app.Tap("button: Confirm"));
            // The screen is split on '\n' only, so the optional \r lets the match work with
            // Windows line endings. The Sunrise Yoga row must end in "Attend" again.
            Assert.Matches(@"item: .*Sunrise Yoga .*\| Attend\r?$", app.Screen.Split('\n').First(l => l.Contains("Sunrise Yoga")));
            lock (app.Server.State)
            {
                var yoga = app.Server.State.Events.Single(e => e.Id == "e-yoga");
                Assert.DoesNotContain(yoga.Attendees, a => a.ResidentId == "u-ben");
                // A decline does two things on the server: it removes the attendee record and it
                // adds the resident's id to Declined.
                Assert.Contains("u-ben", yoga.Declined);
            }
        }

        [Fact]
        public void AppointmentsFilter_DeclinedAppointmentLeavesTheList_FullEventIsRefusedUnsent()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ana@example.com");
            app.Tap("tap: Remind me later");

            app.Tap("tap: APPOINTMENTS");
            Assert.Contains("In-Home Massage", app.Screen);
            // Sunrise Yoga is an ordinary event, so the APPOINTMENTS filter hides it.
            Assert.DoesNotContain("Sunrise Yoga", app.Screen);

            // Not attending: declining asks at once; the list reloads on the way back, and has no appointment left.
            app.TapBelow("In-Home Massage", 1);
            app.Tap("button: Decline");
            Assert.Contains("There are no appointments yet", app.Tap("button: Confirm"));
            lock (app.Server.State)
                Assert.Contains("u-ana", app.Server.State.Events.Single(e => e.Id == "e-massage").Declined);

            app.Tap("tap: ALL");
            Assert.Contains("Unfortunately, this event is full.", app.TapBelow("Rooftop Bootcamp", 2));
            // The full event is refused on the client, so no attendance request was ever sent.
            Assert.Equal(0, app.Requests("POST /api/v3/events/attendance"));

            // Refreshed with the server gone: the list stays, and the failure is a toast.
            app.Server.Stop();
            // With the server stopped, the refresh still shows the old list and leaves no
            // "(loading)" marker, so the failure did not clear the screen.
            Assert.Contains("Rooftop Bootcamp", app.Tap("pull to refresh"));
            Assert.DoesNotContain("(loading)", app.Screen);
        }
    }
}
