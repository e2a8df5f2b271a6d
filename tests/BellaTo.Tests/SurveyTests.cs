/*
 * Survey tests that sign a resident in and simulate app resumes to open pending surveys, then
 * check the survey records in server state. The records are held by reference and read under a
 * lock, so changes made through the popup show up on the same object.
 */
using System;
using System.Linq;
using BellaTo.Server;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 10: a pending survey opens on resume and is answered.</summary>
    public class SurveyTests
    {
        const string EventQuestion = "How happy are you with Harbor Lofts at the moment?";
        const string AccountQuestion = "As far as you know, are you likely to renew your lease?";

        [Fact]
        public void PendingEventSurvey_RemindLaterKeepsIt_ResumeOpensIt_RatingSubmitsIt()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ana@example.com");
            // The server's own record, kept to check its flags after each step.
            var survey = app.Server.State.Surveys.Single(s => s.Id == "survey-1");

            // The Events page asks for a pending survey as it opens.
            Assert.Contains(EventQuestion, app.ShowUntil("(SurveyPopupPage)"));
            // Remind me later keeps the survey pending and unsubmitted.
            app.Tap("tap: Remind me later");
            Assert.Contains("(EventsPage)", app.Screen);
            lock (app.Server.State)
                Assert.True(survey.IsPending && !survey.IsSubmitted);

            app.Run("resume");
            Assert.Contains(EventQuestion, app.ShowUntil("(SurveyPopupPage)"));
            // The fourth star submits the survey with a Count of 4.
            app.Tap("tap: star4");
            Assert.Contains("(EventsPage)", app.Screen);
            lock (app.Server.State)
            {
                Assert.True(survey.IsSubmitted);
                Assert.Equal(4, survey.Count);
                Assert.False(survey.IsPending);
            }

            app.Run("resume");
            // Once submitted, a resume opens no popup.
            Assert.DoesNotContain("(SurveyPopupPage)", app.Screen);
        }

        [Fact]
        public void NoSurveyOpensNothing_AnAccountSurveyOpensWhenNoEventSurveyIsPending()
        {
            using var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.Run("resume");
            Assert.Contains("(EventsPage)", app.Screen);
            Assert.DoesNotContain("(SurveyPopupPage)", app.Screen);

            // Added while the app runs, under the lock; the next resume shows the account question
            // for this record.
            var survey = new SurveyRecord { Id = "survey-ben", UserId = "u-ben", BuildingId = "b-harbor", Type = 1, RemindDate = DateTime.Now };
            lock (app.Server.State)
                app.Server.State.Surveys.Add(survey);
            app.Run("resume");
            Assert.Contains(AccountQuestion, app.ShowUntil("(SurveyPopupPage)"));
            Assert.DoesNotContain(EventQuestion, app.Screen);
            // Answering yes submits with a Count of 5.
            app.Tap("tap: yes");
            Assert.Contains("(EventsPage)", app.Screen);
            lock (app.Server.State)
                Assert.True(survey.IsSubmitted && survey.Count == 5);
            Assert.Contains(app.Server.Requests, r => r.StartsWith("POST /api/v3/Survey/CreateSurvey"));
        }
    }
}
