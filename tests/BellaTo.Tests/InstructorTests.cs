/*
 * Calls the shared domain interactors directly, resolved from the running app's Prism container,
 * and checks each answer's Data as well as the server's state. Logging in through IAuthInteractor
 * switches which account the later calls run as, so the test moves between the instructor,
 * resident and substitute accounts with each login. One test covers the schedule, sub events,
 * check-in and check-out, submitting, requesting and taking a sub, and resident search. The other
 * covers instructor registration and two refusals whose text comes from the server.
 */
using System;
using System.IO;
using System.Linq;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using System.Threading.Tasks;
using BellaTo.Utils.Enums;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 12: the shared library's instructor calls, resolved from the running App's container, as an instructor app makes them.</summary>
    public class InstructorTests
    {
        /// <summary>
        /// The cast exposes Container, and the type is resolved anew on each call.
        /// </summary>
        static T Resolve<T>(AppSession app) => ((Prism.PrismApplicationBase)app.App).Container.Resolve<T>();

        /// <summary>
        /// The role is asserted here, so a login that came back as any other role stops the test at
        /// once.
        /// </summary>
        static async Task SignIn(AppSession app, string email) =>
            Assert.Equal(Role.Instructor, (await Resolve<IAuthInteractor>(app).Login(email, AppSession.Password)).Data.Role);

        [Fact]
        public async Task InstructorListsChecksInSubmitsAndHandsOverEvents_FindsResidents()
        {
            using var app = new AppSession();
            var events = Resolve<IInstructorEventsInteractor>(app);
            await SignIn(app, "ivy@example.com");

            // The window runs from today to 30 days ahead, with page 0 and page size 50. The first
            // three names fix the order the server returns.
            var schedule = (await events.GetScheduleEvents(DateTime.Today, DateTime.Today.AddDays(30), 0, 50)).Data.ToList();
            Assert.Equal(new[] { "Sunrise Yoga", "Rooftop Bootcamp", "Desk Stretch Break" }, schedule.Take(3).Select(e => e.Name));
            var chair = (await events.GetSubEvents(DateTime.Today.AddDays(-7), DateTime.Today)).Data.Single();
            Assert.Equal("Chair Yoga", chair.Name);

            // CheckIn returns the updated event, so IsVisited is read from that answer and then
            // again from the server record.
            Assert.True((await events.CheckIn(chair.Id, "u-ana")).Data.Attendees.Single(a => a.Id == "u-ana").IsVisited);
            lock (app.Server.State)
                Assert.True(app.Server.State.Events.Single(e => e.Id == chair.Id).Attendees.Single(a => a.ResidentId == "u-ana").IsVisited);
            // The resident's own view of the event keeps the check-in.
            await Resolve<IAuthInteractor>(app).Login("ana@example.com", AppSession.Password);
            Assert.True((await Resolve<IEventsInteractor>(app).GetEvent(chair.Id)).Data.Attendees.Single(a => a.Id == "u-ana").IsVisited);
            // The instructor signs in again before CheckOut, because the resident login above
            // switched the account.
            await SignIn(app, "ivy@example.com");
            Assert.False((await events.CheckOut(chair.Id, "u-ana")).Data.Attendees.Single(a => a.Id == "u-ana").IsVisited);
            // The 7 passed to SubmitEvent is kept on the server as ResidentsAttended, as the tuple
            // below checks.
            Assert.True((await events.SubmitEvent(chair.Id, 7)).Data.IsSubmited);

            // Once the sub is requested, NeedSub is set. The second instructor then takes the
            // event, which clears NeedSub and moves InstructorId to u-sam.
            Assert.True((await events.RequestSub(schedule[0])).Data.NeedSub);
            await SignIn(app, "sam@example.com");
            Assert.Equal("Sam Ortiz", (await events.Sub(schedule[0])).Data.Instructor.FullName);
            lock (app.Server.State)
            {
                var report = app.Server.State.Events.Single(e => e.Id == chair.Id);
                Assert.Equal((true, 7, false), (report.IsSubmitted, report.ResidentsAttended, report.Attendees.Single(a => a.ResidentId == "u-ana").IsVisited));
                Assert.Equal((false, "u-sam"), (app.Server.State.Events.Single(e => e.Id == schedule[0].Id).NeedSub, app.Server.State.Events.Single(e => e.Id == schedule[0].Id).InstructorId));
            }

            // The search for "dan" in b-harbor, page 0 with size 10, must match exactly one
            // resident.
            var found = (await Resolve<IBuildingInteractor>(app).GetResidents("b-harbor", 0, 10, "dan")).Data.Single();
            Assert.Equal(("u-dan", "Dan Reyes"), (found.Id, found.FullName));
        }

        [Fact]
        public async Task InstructorRegistersWithEveryField_TakenEmailAndMissingSecretAreRefusedWithTheServersText()
        {
            using var app = new AppSession();
            var auth = Resolve<IAuthInteractor>(app);
            // The constructor takes the required fields and the initializer adds address, distance
            // and skills. Secret is cleared further down to test the rule that it is required.
            var model = new InstructorRegisterModel("Rita", "Moss", "rita@example.com", "Secret123!", Gender.Female, "5105550155", new DateTimeOffset(1985, 2, 3, 0, 0, 0, TimeSpan.Zero), "Studio Nine", "invite-42")
            {
                City = "Oakland", State = "CA", ZipCode = "94610", Apartment = "2", StreetAddress = "5 Lake Street", DistanceFromHome = "15",
                Skills = new[] { SkillEnum.Yoga, SkillEnum.Zumba }
            };
            var photo = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2 };
            // The photo goes in as a stream, and the server keeps its exact bytes under the new
            // user's Image id.
            Assert.True((await auth.RegisterInstructor(model, new MemoryStream(photo))).Data);
            lock (app.Server.State)
            {
                var rita = app.Server.State.UserByEmail("rita@example.com");
                Assert.Equal(("INSTRUCTOR", "Rita", "Moss", "Secret123!", "5105550155", Gender.Female, "Studio Nine", "15"),
                    (rita.Role, rita.FirstName, rita.LastName, rita.Password, rita.PhoneNumber, rita.Gender, rita.WorkPlace, rita.DistanceFromHome));
                Assert.Equal(("Oakland", "CA", "94610", "2", "5 Lake Street"), (rita.Address.City, rita.Address.State, rita.Address.ZipCode, rita.Address.Apartment, rita.Address.StreetAddress));
                // The birthday offset at UTC midnight is stored as that same calendar date.
                Assert.Equal(new DateTime(1985, 2, 3), rita.Birthday);
                Assert.Equal(new[] { SkillEnum.Yoga, SkillEnum.Zumba }, rita.Skills);
                Assert.Equal(photo, app.Server.State.Images[rita.Image].Bytes);
            }

            // The same model is sent again without a photo. It is refused, and the server's own
            // text comes back as ErrorMessage.
            var taken = (await auth.RegisterInstructor(model));
            Assert.Equal((false, "Email is already taken."), (taken.IsSuccessful, taken.ErrorMessage));
            // The email is changed so that only the missing secret can fail, and no user is
            // created for the new address.
            model.Email = "tom@example.com";
            model.Secret = null;
            Assert.Equal("The instructor secret is required.", (await auth.RegisterInstructor(model)).ErrorMessage);
            lock (app.Server.State)
                Assert.Null(app.Server.State.UserByEmail("tom@example.com"));
        }
    }
}
