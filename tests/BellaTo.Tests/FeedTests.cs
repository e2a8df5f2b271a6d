/*
 * Checks the social feed for a resident who has chosen the default building and signed in, which
 * FeedOfBen sets up. TapIn finds a control inside one post by reading the bracketed element
 * numbers in the screen dump and tapping by number. One test walks through likes, comments,
 * reporting, posting with a photo and deleting. Another signs a second resident in over raw HTTP
 * and waits for that resident's post and comments to appear without any tap. The last checks that
 * blank content sends nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace BellaTo.Tests
{
    /// <summary>Job 7: the social feed.</summary>
    public class FeedTests
    {
        /// <summary>
        /// The seeded post texts, matched by substring against the screen's item lines.
        /// </summary>
        const string Basil = "The rooftop garden has fresh basil. Help yourselves!";
        const string Gym = "Reminder: the gym is closed on Tuesday morning for maintenance.";

        /// <summary>
        /// The session is returned undisposed, and each caller owns it through a using declaration.
        /// </summary>
        static AppSession FeedOfBen()
        {
            var app = new AppSession();
            app.ChooseBuilding();
            app.LogIn("ben@example.com");
            app.Tap("tab: Feed");
            return app;
        }

        /// <summary>Taps the first element holding the text in the list item holding the post's text.</summary>
        static string TapIn(AppSession app, string post, string text)
        {
            var lines = app.Screen.Split('\n');
            var start = Array.FindIndex(lines, l => l.Contains("] item: ") && l.Contains(post));
            Assert.True(start >= 0, $"no post \"{post}\" on the screen:\n{app.Screen}");
            // The search covers only the lines after the post's item line and before the next item
            // line. A like or menu control belonging to another post can therefore never be
            // chosen.
            var line = lines.Skip(start + 1).TakeWhile(l => !l.Contains("] item: ")).FirstOrDefault(l => l.Contains(text));
            Assert.True(line != null, $"no \"{text}\" in the post \"{post}\":\n{app.Screen}");
            // The first bracketed number on the matched line is the element index. For example, a
            // line "[7] ... like_inactive" runs "tap 7", and the screen after the tap is returned.
            return app.Run("tap " + Regex.Match(line, @"\[(\d+)\]").Groups[1].Value);
        }

        [Fact]
        public void LikeCommentReportPostAndDelete()
        {
            using var app = FeedOfBen();
            // The seeded gym post starts with one like and one comment.
            Assert.Contains(Gym + " | 1 Like(s) | · | 1 Comment(s)", app.Screen);
            var gym = app.Server.State.Posts.First(p => p.Id == "post-gym");

            // Liking toggles the control: like_inactive becomes like_active, the count goes from 1
            // to 2 and back to 1, and u-ben joins and then leaves the server's Likes.
            TapIn(app, Gym, "like_inactive");
            Assert.Contains(Gym + " | 2 Like(s)", app.Screen);
            lock (app.Server.State)
                Assert.Contains("u-ben", gym.Likes);
            TapIn(app, Gym, "like_active");
            Assert.Contains(Gym + " | 1 Like(s)", app.Screen);
            lock (app.Server.State)
                Assert.DoesNotContain("u-ben", gym.Likes);

            TapIn(app, Gym, "like_inactive");
            // The post is liked again so that the count reads 2; tapping that count opens the list
            // of likers.
            TapIn(app, Gym, "2 Like(s)");
            Assert.Contains("(LikesPage)", app.Screen);
            Assert.Contains("item: Dan Reyes", app.Screen);
            Assert.Contains("item: Ben Carter", app.Screen);
            app.Tap("back_black");

            TapIn(app, Basil, "2 Comment(s)");
            Assert.Contains("Morgan Blake | 3 hours ago | We will plant mint next week.", app.Screen);
            // The comment shows at once as "Just now" and is stored on the server under the
            // sender's id.
            app.Type("editor \"Write comment\"", "Hello");
            app.Tap("send_button");
            Assert.Contains("item: Ben Carter | Just now | Hello", app.Screen);
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Posts.First(p => p.Id == "post-basil").Comments, c => c.CreatorId == "u-ben" && c.Text == "Hello");
            app.Tap("back_black");

            // A post with no comments opens the comments page in its empty state.
            TapIn(app, "running group on Saturday", "0 Comment(s)");
            Assert.Contains("No Comments yet", app.Screen);
            app.Tap("back_black");

            TapIn(app, Gym, "menu");
            // This account did not write the gym post, so the post's menu offers reporting but no
            // Delete. Its own post further down does offer Delete.
            Assert.DoesNotContain("button: Delete", app.Screen);
            app.Tap("button: Report Post");
            // A reason typed under Other, then a listed reason chosen: the listed one is sent.
            app.Tap("tap: Other");
            app.Type("editor \"Tell us why\"", "Too loud");
            app.Tap("tap: Offensive content");
            app.Tap("button: Send");
            Assert.Contains("Thanks for reporting this post", app.Screen);
            app.Tap("button: OK");
            Assert.Contains("(SocialFeedPage)", app.Screen);
            lock (app.Server.State)
                Assert.Contains(app.Server.State.Complaints, c => c.UserId == "u-ben" && c.ContentId == "post-gym" && c.ReasonId == "reason-offensive" && c.OtherReason == null);

            var photo = Path.Combine(app.DataFolder, "pump.png");
            // A short byte file on disk is enough here, because the check compares the stored
            // bytes with the file's bytes exactly.
            File.WriteAllBytes(photo, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            app.Tap("Have a need? Ask the community");
            app.Type("editor \"Posts, share", "Spare bike pump in the lobby");
            // The photo path is given to the session before Upload Photo and Pick photo, so the
            // picker returns this file.
            app.Run("photo " + photo);
            app.Tap("button: Upload Photo");
            app.Tap("button: Pick photo");
            app.Tap("button: Post");
            Assert.Matches(@"\[3\] item: Ben Carter \| Just now \| Spare bike pump in the lobby", app.Screen);
            string postId;
            lock (app.Server.State)
            {
                var post = app.Server.State.Posts.Single(p => p.Text == "Spare bike pump in the lobby");
                Assert.Equal("u-ben", post.CreatorId);
                Assert.NotNull(post.Image);
                // Images is keyed by the post's Image id.
                Assert.Equal(File.ReadAllBytes(photo), app.Server.State.Images[post.Image].Bytes);
                postId = post.Id;
            }

            TapIn(app, "Spare bike pump", "menu");
            app.Tap("button: Delete");
            Assert.Contains("Are you sure you want to delete this post?", app.Screen);
            // The first Delete is the menu item and the second one confirms in the dialog.
            app.Tap("button: Delete");
            Assert.DoesNotContain("Spare bike pump", app.Screen);
            // The basil post is still listed, so only the chosen post went away.
            Assert.Contains(Basil, app.Screen);
            lock (app.Server.State)
                Assert.DoesNotContain(app.Server.State.Posts, p => p.Id == postId);
        }

        [Fact]
        public async Task AnotherResidentsPostAndCommentArriveLive()
        {
            using var app = FeedOfBen();
            // This second client talks to the server directly as another resident. It signs in
            // with the password grant at "token", and the JSON accessToken becomes its Bearer
            // header.
            using var dan = new HttpClient { BaseAddress = new Uri(app.Server.BaseUrl + "/api/v3/") };
            var signIn = await dan.PostAsync("token", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["grant_type"] = "password", ["username"] = "dan@example.com", ["password"] = AppSession.Password
            }));
            var token = (await signIn.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("accessToken").GetString();
            dan.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);

            (await dan.PostAsync("Post", new MultipartFormDataContent { { new StringContent("Lost keys near the pool"), "text" } })).EnsureSuccessStatusCode();
            // ShowUntil returns the screen once the text appears, so the app must pick up the new
            // post with no action from the test.
            Assert.Matches(@"\[3\] item: Dan Reyes \| Just now \| Lost keys near the pool", app.ShowUntil("Lost keys near the pool"));

            (await dan.PostAsJsonAsync("Post/comment", new { contentId = "post-gym", text = "Which hours?" })).EnsureSuccessStatusCode();
            // The new comment must raise the gym post's count on the feed from 1 to 2.
            Assert.Contains(Gym + " | 1 Like(s) | · | 2 Comment(s)", app.ShowUntil(Gym + " | 1 Like(s) | · | 2 Comment(s)"));

            // On the comments page that the feed opens, the next one shows in the list.
            TapIn(app, Gym, "2 Comment(s)");
            (await dan.PostAsJsonAsync("Post/comment", new { contentId = "post-gym", text = "Until noon?" })).EnsureSuccessStatusCode();
            Assert.Contains("item: Dan Reyes | Just now | Until noon?", app.ShowUntil("Until noon?"));

            // The Feed tab tapped again from the comments page: back to the feed.
            Assert.Contains("(SocialFeedPage)", app.Tap("tab: Feed (selected)"));
        }

        [Fact]
        public void NothingIsSentWithoutContent()
        {
            using var app = FeedOfBen();

            // A blank comment: no send button.
            TapIn(app, Gym, "1 Comment(s)");
            // Whitespace only counts as blank, so the send button stays hidden.
            app.Type("editor \"Write comment\"", "   ");
            Assert.DoesNotContain("send_button", app.Screen);
            app.Tap("back_black");

            // A post with neither text nor photo.
            app.Tap("Have a need? Ask the community");
            // Post with neither text nor photo keeps the upload page open.
            app.Tap("button: Post");
            Assert.Contains("(UploadPostPage)", app.Screen);
            app.Tap("back_black");

            // "Other" without a reason typed.
            TapIn(app, Gym, "menu");
            app.Tap("button: Report Post");
            app.Tap("tap: Other");
            app.Tap("button: Send");
            // Send with Other chosen and no reason typed keeps the report page open.
            Assert.Contains("(ReportPage)", app.Screen);

            Assert.Equal(0, app.Requests("POST /api/v3/Post"));
        }
    }
}
