// Stands in for the BellaTo backend, Google Places and Stripe: the backend's REST API under /api/v3 (IBellaToApi's routes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Enums;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace BellaTo.Server
{
    public partial class StubServer
    {
        void Map(WebApplication app)
        {
            var api = app.MapGroup("/api/v3");
            MapAccount(api);
            MapEvents(api);
            MapInstructors(api);
            MapFeed(api);
            MapApplication(api);
            MapOutside(app);
        }

        void MapAccount(RouteGroupBuilder api)
        {
            // A password grant signs in to the building of the query; a refresh keeps the building
            // it was issued for (the app sends the group's id then).
            api.MapPost("/token", async (HttpContext c, string buildingId) =>
            {
                var form = await c.Request.ReadFormAsync();
                lock (State)
                {
                    UserRecord user;
                    string building;
                    if (Field(form, "grant_type") == "refresh_token")
                    {
                        var session = State.ReadToken("refresh", Field(form, "refresh_token"));
                        if (session == null)
                            return Fail(400, "The refresh token is invalid or has expired.");
                        user = session.User;
                        building = session.BuildingId;
                    }
                    else
                    {
                        user = State.UserByEmail(Field(form, "username"));
                        if (user == null || user.Password != Field(form, "password"))
                            return Fail(400, "The user name or password is incorrect.");
                        if (!user.EmailConfirmed)
                            return Fail(403, "The email address is not confirmed yet.");
                        building = State.Buildings.Any(b => b.Id == buildingId) ? buildingId : user.BuildingId;
                    }
                    user.PushRegistrationId ??= "reg-" + user.Id;
                    var now = DateTimeOffset.Now;
                    return Results.Ok(new TokenResponse
                    {
                        AccessToken = State.IssueToken("access", user.Id, building, now.AddHours(24)),
                        Expires = now.AddHours(24),
                        RefreshToken = State.IssueToken("refresh", user.Id, building, now.AddDays(30)),
                        RefreshTokenExpires = now.AddDays(30),
                        UserId = user.Id,
                        Roles = new[] { user.Role },
                        PushNotificationRegistrationId = user.PushRegistrationId
                    });
                }
            });

            api.MapPost("/account/register", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                var image = await ImageBytes(form);
                lock (State)
                {
                    var buildingId = Field(form, "BuildingId");
                    return Register(form, image, State.Buildings.Any(b => b.Id == buildingId) ? buildingId : null);
                }
            });

            api.MapPost("/Account/instructors/register", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                var image = await ImageBytes(form);
                lock (State)
                {
                    // The secret is what the instructor was given and typed in; the app holds no key to match.
                    if (Field(form, "Secret") == null)
                        return Refuse(400, "The instructor secret is required.");
                    return Register(form, image, null);
                }
            });

            // The link of the confirmation mail.
            api.MapGet("/Account/confirmemail", (string code) =>
            {
                lock (State)
                {
                    var session = State.ReadToken("confirm", code);
                    if (session == null)
                        return Fail(400, "The confirmation link is invalid or has expired.");
                    session.User.EmailConfirmed = true;
                    return Results.Text("Your email is confirmed. You can sign in now.");
                }
            });

            api.MapPost("/Account/resendregisteremail", (string address) =>
            {
                lock (State)
                {
                    var user = State.UserByEmail(address);
                    if (user == null)
                        return Fail(400, "No account uses this email.");
                    if (user.EmailConfirmed)
                        return Fail(400, "This email is already confirmed.");
                    SendConfirmation(user);
                    return Results.Ok();
                }
            });

            api.MapGet("/Account/emailexists", (string email) =>
            {
                lock (State)
                    return Results.Ok(State.UserByEmail(email) != null);
            });

            api.MapPut("/Account/forgotpassword", async (HttpContext c) =>
            {
                var email = await Body<string>(c);
                lock (State)
                {
                    var user = State.UserByEmail(email);
                    if (user == null)
                        return Fail(400, "No account uses this email.");
                    State.Mails.Add(new MailRecord
                    {
                        To = user.Email,
                        Subject = "Reset your password",
                        Link = $"{BaseUrl}/api/v3/Account/resetpassword?code={State.IssueToken("reset", user.Id, "", DateTimeOffset.Now.AddDays(1))}"
                    });
                    return Results.Ok();
                }
            });

            api.MapPost("/Account/password/change", async (HttpContext c) =>
            {
                var model = await Body<ChangePasswordModel>(c);
                return Authorized(c, me =>
                {
                    if (model?.OldPassword != me.User.Password)
                        return Fail(400, "The current password is incorrect.");
                    if (string.IsNullOrWhiteSpace(model.NewPassword))
                        return Fail(400, "The new password is empty.");
                    me.User.Password = model.NewPassword;
                    return Results.Ok();
                });
            });

            api.MapGet("/profile", (HttpContext c) => Authorized(c, me => Results.Ok(State.Profile(me.User))));

            // The resident form sends BuildingType and the tenancy fields, the instructor form Role,
            // the address, distance and skills: each field sent replaces the one held.
            api.MapPut("/profile", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                return Authorized(c, me =>
                {
                    var email = Field(form, "Email");
                    if (email != null && State.Residents.Any(u => u != me.User && string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)))
                        return Fail(409, "Email is already taken.");
                    me.User.Email = email ?? me.User.Email;
                    ApplyProfile(me.User, form);
                    return Results.Ok(State.Profile(me.User));
                });
            });

            api.MapPut("/profile/image", async (HttpContext c) =>
            {
                var image = await ImageBytes(await c.Request.ReadFormAsync());
                return Authorized(c, me =>
                {
                    if (image == null)
                        return Fail(400, "No image was sent.");
                    me.User.Image = State.AddImage(image);
                    return Results.Ok(State.Profile(me.User));
                });
            });

            api.MapGet("/Profile/payment", (HttpContext c) => Authorized(c, me => Results.Ok(new PaymentResponseModel
            {
                Card = me.User.Card == null ? null : new CardDto { LastFour = me.User.Card.Last4 },
                Credits = me.User.Credits
            })));

            api.MapPost("/Account/card/attach", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                return Authorized(c, me => me.User.Card != null ? Fail(409, "A card is already attached; change it instead.") : TakeCard(me.User, Field(form, "Token")));
            });

            api.MapPut("/Account/card/change", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                return Authorized(c, me => me.User.Card == null ? Fail(400, "No card is attached.") : TakeCard(me.User, Field(form, "Token")));
            });

            api.MapDelete("/Account/card/detach", (HttpContext c) => Authorized(c, me =>
            {
                if (me.User.Card == null)
                    return Fail(400, "No card is attached.");
                me.User.Card = null;
                return Results.Ok();
            }));

            api.MapPut("/PushNotification/enable/{registrationId}", async (HttpContext c, string registrationId) =>
            {
                var device = await Body<NotificationRequest>(c);
                return Authorized(c, me =>
                {
                    if (registrationId != me.User.PushRegistrationId)
                        return Fail(404, "Unknown registration.");
                    me.User.PushDevice = device;
                    me.User.PushTurnedOn = true;
                    return Results.Ok();
                });
            });

            // changeStatus false only unregisters the device (as at logout); true also turns the
            // user's notifications off.
            api.MapDelete("/PushNotification/unregister/{registrationId}", (HttpContext c, string registrationId, bool changeStatus) => Authorized(c, me =>
            {
                if (registrationId != me.User.PushRegistrationId)
                    return Fail(404, "Unknown registration.");
                me.User.PushDevice = null;
                if (changeStatus)
                    me.User.PushTurnedOn = false;
                return Results.Ok();
            }));

            api.MapPost("/PushNotification/ResetBadgeCount", (HttpContext c) => Authorized(c, me =>
            {
                me.User.BadgeCount = 0;
                return Results.Ok();
            }));
        }

        IResult Register(IFormCollection form, byte[] image, string buildingId)
        {
            var email = Field(form, "Email");
            if (email == null || Field(form, "Password") == null || Field(form, "FirstName") == null || Field(form, "LastName") == null)
                return Refuse(400, "Email, password, first name and last name are required.");
            if (State.UserByEmail(email) != null)
                return Refuse(409, "Email is already taken.");
            var user = new UserRecord
            {
                Id = State.NewId("user"),
                Email = email,
                Password = Field(form, "Password"),
                Role = (EnumField<Role>(form, "Role") ?? Role.Resident).ToString().ToUpperInvariant(),
                BuildingId = buildingId,
                Image = image == null ? null : State.AddImage(image)
            };
            ApplyProfile(user, form);
            State.Residents.Add(user);
            SendConfirmation(user);
            return Results.Ok();
        }

        /// <summary>A refused registration: AuthInteractor reads the whole reply body as the message, so it is the plain text.</summary>
        static IResult Refuse(int status, string description) => Results.Text(description, statusCode: status);

        void SendConfirmation(UserRecord user) => State.Mails.Add(new MailRecord
        {
            To = user.Email,
            Subject = "Confirm your email",
            Link = $"{BaseUrl}/api/v3/Account/confirmemail?code={State.IssueToken("confirm", user.Id, "", DateTimeOffset.Now.AddDays(7))}"
        });

        static void ApplyProfile(UserRecord u, IFormCollection form)
        {
            u.FirstName = Field(form, "FirstName") ?? u.FirstName;
            u.LastName = Field(form, "LastName") ?? u.LastName;
            u.PhoneNumber = Field(form, "PhoneNumber") ?? u.PhoneNumber;
            u.Birthday = DateField(form, "Birthday") ?? u.Birthday;
            u.MovedIn = DateField(form, "MovedIn") ?? u.MovedIn;
            u.LeaseExpires = DateField(form, "LeaseExpires") ?? u.LeaseExpires;
            u.Gender = EnumField<Gender>(form, "Gender") ?? u.Gender;
            u.WorkPlace = Field(form, "WorkPlace") ?? u.WorkPlace;
            u.BuildingChooseReason = Field(form, "BuildingChooseReason") ?? u.BuildingChooseReason;
            u.DistanceFromHome = Field(form, "DistanceFromHome") ?? u.DistanceFromHome;
            u.Address.Apartment = Field(form, "Address.Apartment") ?? u.Address.Apartment;
            u.Address.City = Field(form, "Address.City") ?? u.Address.City;
            u.Address.State = Field(form, "Address.State") ?? u.Address.State;
            u.Address.ZipCode = Field(form, "Address.ZipCode") ?? u.Address.ZipCode;
            u.Address.StreetAddress = Field(form, "Address.StreetAddress") ?? u.Address.StreetAddress;
            var skills = form["Skills"].Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => Enum.Parse<SkillEnum>(s.Trim('"'), true)).ToArray();
            if (skills.Length > 0)
                u.Skills = skills;
        }

        /// <summary>Attaches the card of an unused payment-service token.</summary>
        IResult TakeCard(UserRecord user, string tokenId)
        {
            if (tokenId == null || !State.StripeTokens.TryGetValue(tokenId, out var card) || card.Used)
                return Fail(400, "The card token is not valid.");
            card.Used = true;
            user.Card = new CardRecord { TokenId = tokenId, Brand = card.Brand, Last4 = card.Last4 };
            return Results.Ok(new CreditCardResponseModel { Card = new CardDto { LastFour = card.Last4 } });
        }

        void MapEvents(RouteGroupBuilder api)
        {
            // Dates arrive as Refit writes a DateTime (invariant culture, local time); the event's
            // start must lie between them.
            api.MapGet("/Events", (HttpContext c, int skip, int take, string fromDate, string toDate, string buildingId, string privateStatus, bool? isFull) => Authorized(c, me =>
            {
                var from = QueryDate(fromDate);
                var to = QueryDate(toDate);
                var status = privateStatus == null ? (EventPrivateStatus?)null : Enum.Parse<EventPrivateStatus>(privateStatus.Trim('"'), true);
                var page = State.Events
                    .Where(e => (buildingId == null || e.BuildingId == buildingId)
                        && (from == null || e.StartTime.LocalDateTime >= from) && (to == null || e.StartTime.LocalDateTime <= to)
                        && (status == null || e.EventPrivateStatus == status)
                        && (isFull == null || (e.Attendees.Count >= e.MaxNumberOfAttendance) == isFull)
                        && CanSee(e, me.User))
                    .OrderBy(e => e.StartTime).Skip(skip).Take(take).Select(State.Event).ToList();
                return Results.Ok(Paged(skip, page));
            }));

            api.MapGet("/Events/{eventId}", (HttpContext c, string eventId) => WithEvent(c, eventId, (me, e) => Results.Ok(State.Event(e))));

            // Paid: the price comes from the credits where useCredits is set (as far as they go),
            // the rest from the card on file.
            api.MapPost("/events/attendance/{eventId}", (HttpContext c, string eventId, double eventPrice, bool? useCredits) => WithEvent(c, eventId, (me, e) =>
            {
                var user = me.User;
                if (e.Attendees.Any(a => a.ResidentId == user.Id && a.Guest == null))
                    return Fail(409, "You already attend this event.");
                if (e.EndTime < DateTimeOffset.Now)
                    return Fail(400, "The event is over.");
                if (e.Attendees.Count >= e.MaxNumberOfAttendance)
                    return Fail(400, "The event is full.");
                if (Math.Abs(eventPrice - e.Price) > 0.005)
                    return Fail(417, "The price of the event has changed.");
                if (e.Price > 0)
                {
                    var fromCredits = useCredits == true ? Math.Min(user.Credits, e.Price) : 0;
                    var fromCard = e.Price - fromCredits;
                    if (fromCard > 0 && user.Card == null)
                        return Fail(400, "Attach a card to pay for this event.");
                    user.Credits -= fromCredits;
                    State.Payments.Add(new PaymentRecord { UserId = user.Id, EventId = e.Id, Amount = e.Price, FromCredits = fromCredits, FromCard = fromCard, CardLast4 = fromCard > 0 ? user.Card.Last4 : null, Date = DateTimeOffset.Now });
                }
                e.Attendees.Add(new AttendeeRecord { ResidentId = user.Id, PaidAmount = e.Price });
                e.Declined.Remove(user.Id);
                return Results.Ok(State.Event(e));
            }));

            api.MapDelete("/events/attendance/{eventId}", (HttpContext c, string eventId) => WithEvent(c, eventId, (me, e) =>
            {
                if (!e.Attendees.Any(a => a.ResidentId == me.User.Id && a.Guest == null))
                    return Fail(400, "You do not attend this event.");
                Leave(me.User, e);
                return Results.Ok(State.Event(e));
            }));

            api.MapPut("/Events/decline/{eventId}", (HttpContext c, string eventId) => WithEvent(c, eventId, (me, e) =>
            {
                if (e.Declined.Contains(me.User.Id))
                    return Fail(400, "You have already declined this event.");
                Leave(me.User, e);
                e.VisibleFor.Remove(me.User.Id);
                e.Declined.Add(me.User.Id);
                return Results.Ok(State.Event(e));
            }));

            // The guest's entry names the caller as the one who brought the guest.
            api.MapPost("/events/guest/{eventId}", async (HttpContext c, string eventId) =>
            {
                var guest = await Body<GuestDto>(c);
                return WithEvent(c, eventId, (me, e) =>
                {
                    if (string.IsNullOrWhiteSpace(guest?.FirstName) || string.IsNullOrWhiteSpace(guest.LastName) || string.IsNullOrWhiteSpace(guest.Email))
                        return Fail(400, "The guest's first name, last name and email are required.");
                    if (e.EndTime < DateTimeOffset.Now)
                        return Fail(400, "The event is over.");
                    if (e.Attendees.Count >= e.MaxNumberOfAttendance)
                        return Fail(400, "The event is full.");
                    e.Attendees.Add(new AttendeeRecord
                    {
                        ResidentId = me.User.Id,
                        Guest = new GuestRecord { Id = State.NewId("guest"), FirstName = guest.FirstName, LastName = guest.LastName, Email = guest.Email }
                    });
                    return Results.Ok(State.Event(e));
                });
            });
        }

        /// <summary>
        /// Removes the user and the guests they brought; a payment is refunded as credits when the
        /// event starts more than an hour later.
        /// </summary>
        void Leave(UserRecord user, EventRecord e)
        {
            var entries = e.Attendees.Where(a => a.ResidentId == user.Id).ToList();
            if (e.StartTime > DateTimeOffset.Now.AddHours(1))
                user.Credits += entries.Sum(a => a.PaidAmount);
            e.Attendees.RemoveAll(entries.Contains);
        }

        /// <summary>A private event is seen by the residents it is for (or who attend), and by staff.</summary>
        static bool CanSee(EventRecord e, UserRecord u) =>
            e.EventPrivateStatus == EventPrivateStatus.Public || u.Role != "RESIDENT" || e.VisibleFor.Contains(u.Id) || e.Attendees.Any(a => a.ResidentId == u.Id);

        IResult WithEvent(HttpContext c, string eventId, Func<Session, EventRecord, IResult> handler) => Authorized(c, me =>
        {
            var e = State.Events.FirstOrDefault(x => x.Id == eventId);
            return e == null || !CanSee(e, me.User) ? Fail(404, "The event was not found.") : handler(me, e);
        });

        void MapInstructors(RouteGroupBuilder api)
        {
            api.MapGet("/Events/instructors/{instructorId}", (HttpContext c, string instructorId, int skip, int take, string fromDate, string toDate) => Instructor(c, me =>
                Results.Ok(InRange(State.Events.Where(e => e.InstructorId == instructorId), fromDate, toDate).Skip(skip).Take(take).Select(State.Event).ToList())));

            // Events whose instructor asked for a sub, for another instructor to take.
            api.MapGet("/Events/sub", (HttpContext c, int skip, int take, string fromDate, string toDate) => Instructor(c, me =>
            {
                var events = InRange(State.Events.Where(e => e.NeedSub && e.InstructorId != me.User.Id), fromDate, toDate).ToList();
                return Results.Ok(new CountDataResponse<InstructorEventDto> { Count = events.Count, Data = events.Skip(skip).Take(take).Select(State.Event).ToList() });
            }));

            api.MapPut("/events/requestsub/{eventId}", (HttpContext c, string eventId) => InstructorEvent(c, eventId, (me, e) =>
            {
                if (e.InstructorId != me.User.Id)
                    return Fail(400, "Only the event's instructor can ask for a sub.");
                e.NeedSub = true;
                return Results.Ok(State.Event(e));
            }));

            api.MapPut("/events/sub/{eventId}", (HttpContext c, string eventId) => InstructorEvent(c, eventId, (me, e) =>
            {
                if (!e.NeedSub || e.InstructorId == me.User.Id)
                    return Fail(400, "This event needs no sub from you.");
                e.InstructorId = me.User.Id;
                e.NeedSub = false;
                return Results.Ok(State.Event(e));
            }));

            api.MapPost("/events/checkin/{eventId}/{userId}", (HttpContext c, string eventId, string userId) => InstructorEvent(c, eventId, (me, e) => Visit(me, e, userId, true)));
            api.MapPost("/events/checkout/{eventId}/{userId}", (HttpContext c, string eventId, string userId) => InstructorEvent(c, eventId, (me, e) => Visit(me, e, userId, false)));

            api.MapPost("/Events/submit/{eventId}", (HttpContext c, string eventId, int residentsAttended) => InstructorEvent(c, eventId, (me, e) =>
            {
                if (e.InstructorId != me.User.Id)
                    return Fail(400, "Only the event's instructor can submit it.");
                if (e.IsSubmitted)
                    return Fail(409, "The event is already submitted.");
                e.IsSubmitted = true;
                e.ResidentsAttended = residentsAttended;
                return Results.Ok(State.Event(e));
            }));

            api.MapPut("/events/members", async (HttpContext c, string eventId) =>
            {
                var members = await Body<string[]>(c) ?? new string[0];
                return InstructorEvent(c, eventId, (me, e) =>
                {
                    if (members.Any(id => State.User(id)?.Role != "RESIDENT"))
                        return Fail(400, "Members must be residents.");
                    if (members.Any(id => e.Attendees.Any(a => a.ResidentId == id && a.Guest == null)))
                        return Fail(409, "A member already attends this event.");
                    if (e.Attendees.Count + members.Length > e.MaxNumberOfAttendance)
                        return Fail(400, "The event is full.");
                    e.Attendees.AddRange(members.Distinct().Select(id => new AttendeeRecord { ResidentId = id }));
                    return Results.Ok(State.Event(e));
                });
            });

            api.MapGet("/Residents/instructor/{buildingId}", (HttpContext c, string buildingId, int skip, int take, string name) => Instructor(c, me =>
            {
                var residents = State.Residents.Where(u => u.Role == "RESIDENT" && u.BuildingId == buildingId
                    && (string.IsNullOrWhiteSpace(name) || (u.FirstName + " " + u.LastName).Contains(name.Trim(), StringComparison.OrdinalIgnoreCase))).ToList();
                return Results.Ok(new CountDataResponse<UserBaseDto> { Count = residents.Count, Data = residents.Skip(skip).Take(take).Select(State.UserBase).ToList() });
            }));
        }

        IResult Visit(Session me, EventRecord e, string userId, bool visited)
        {
            if (e.InstructorId != me.User.Id)
                return Fail(400, "Only the event's instructor can check people in and out.");
            var entry = e.Attendees.FirstOrDefault(a => a.Guest?.Id == userId || (a.Guest == null && a.ResidentId == userId));
            if (entry == null)
                return Fail(400, "That person does not attend this event.");
            entry.IsVisited = visited;
            return Results.Ok(State.Event(e));
        }

        /// <summary>The instructor repository's dates: "yyyy-MM-dd HH:mm:ss" strings, both ends included.</summary>
        static IEnumerable<EventRecord> InRange(IEnumerable<EventRecord> events, string fromDate, string toDate)
        {
            var from = QueryDate(fromDate);
            var to = QueryDate(toDate);
            return events.Where(e => (from == null || e.StartTime.LocalDateTime >= from) && (to == null || e.StartTime.LocalDateTime <= to)).OrderBy(e => e.StartTime);
        }

        IResult Instructor(HttpContext c, Func<Session, IResult> handler) =>
            Authorized(c, me => me.User.Role != "INSTRUCTOR" ? Fail(403, "Only instructors can do this.") : handler(me));

        IResult InstructorEvent(HttpContext c, string eventId, Func<Session, EventRecord, IResult> handler) => Instructor(c, me =>
        {
            var e = State.Events.FirstOrDefault(x => x.Id == eventId);
            return e == null ? Fail(404, "The event was not found.") : handler(me, e);
        });

        void MapFeed(RouteGroupBuilder api)
        {
            // Newest first; without a building, the posts of every building.
            api.MapGet("/Post", (HttpContext c, int skip, int take, string buildingId) => Authorized(c, me =>
                Results.Ok(Paged(skip, State.Posts.Where(p => buildingId == null || p.BuildingId == buildingId).OrderByDescending(p => p.CreationDate)
                    .Skip(skip).Take(take).Select(p => State.Post(p, me.User.Id)).ToList()))));

            api.MapGet("/Post/{postId}", (HttpContext c, string postId) => WithPost(c, postId, (me, p) => Results.Ok(State.Post(p, me.User.Id))));

            // A new post goes to the building the author signed in to, and to its connected residents.
            api.MapPost("/Post", async (HttpContext c) =>
            {
                var form = await c.Request.ReadFormAsync();
                var image = await ImageBytes(form);
                return Authorized(c, me =>
                {
                    var text = Field(form, "text");
                    if (text == null && image == null)
                        return Fail(400, "A post needs a text or an image.");
                    var post = new PostRecord { Id = State.NewId("post"), BuildingId = me.BuildingId, CreatorId = me.User.Id, Text = text, CreationDate = DateTimeOffset.Now };
                    post.Image = image == null ? null : State.AddImage(image);
                    State.Posts.Add(post);
                    Broadcast(post.BuildingId, "NewPost", State.Post(post, null));
                    return Results.Ok(State.Post(post, me.User.Id));
                });
            });

            api.MapDelete("/Post/{postId}", (HttpContext c, string postId) => WithPost(c, postId, (me, p) =>
            {
                if (p.CreatorId != me.User.Id)
                    return Fail(400, "Only the author can delete a post.");
                State.Posts.Remove(p);
                return Results.Ok(State.Post(p, me.User.Id));
            }));

            api.MapPost("/Post/like/{postId}", (HttpContext c, string postId) => WithPost(c, postId, (me, p) =>
            {
                if (!p.Likes.Contains(me.User.Id))
                    p.Likes.Add(me.User.Id);
                return Results.Ok(State.Post(p, me.User.Id));
            }));

            api.MapDelete("/Post/like/{postId}", (HttpContext c, string postId) => WithPost(c, postId, (me, p) =>
            {
                p.Likes.Remove(me.User.Id);
                return Results.Ok(State.Post(p, me.User.Id));
            }));

            api.MapGet("/Like/{postId}", (HttpContext c, string postId, int skip, int take) => WithPost(c, postId, (me, p) =>
                Results.Ok(Paged(skip, p.Likes.Skip(skip).Take(take).Select(State.User).Where(u => u != null).Select(State.UserBase).ToList()))));

            api.MapPost("/Post/comment", async (HttpContext c) =>
            {
                var model = await Body<CommentModel>(c);
                return WithPost(c, model?.ContentId, (me, p) =>
                {
                    if (string.IsNullOrWhiteSpace(model.Text))
                        return Fail(400, "The comment is empty.");
                    var comment = new CommentRecord { Id = State.NewId("comment"), CreatorId = me.User.Id, Text = model.Text, CreationDate = DateTimeOffset.Now };
                    p.Comments.Add(comment);
                    Broadcast(p.BuildingId, "NewComment", State.Comment(p, comment));
                    return Results.Ok(State.Comment(p, comment));
                });
            });

            // Newest first; the page size is named "limit" here.
            api.MapGet("/Comment/{contentId}", (HttpContext c, string contentId, int skip, int limit) => WithPost(c, contentId, (me, p) =>
                Results.Ok(Paged(skip, p.Comments.OrderByDescending(x => x.CreationDate).Skip(skip).Take(limit).Select(x => State.Comment(p, x)).ToList()))));

            api.MapPost("/Post/complaint", async (HttpContext c) =>
            {
                var model = await Body<ComplaintModel>(c);
                return WithPost(c, model?.ContentId, (me, p) =>
                {
                    var reason = State.ComplaintReasons.FirstOrDefault(r => r.Id == model.ReasonId);
                    if (reason == null && string.IsNullOrWhiteSpace(model.OtherReason))
                        return Fail(400, "Choose a reason or write one.");
                    var complaint = new ComplaintRecord { Id = State.NewId("complaint"), UserId = me.User.Id, ContentId = p.Id, ReasonId = reason?.Id, Reason = reason?.Reason, OtherReason = model.OtherReason };
                    State.Complaints.Add(complaint);
                    return Results.Ok(new ComplaintDto { Id = complaint.Id, ContentId = p.Id, Reason = complaint.Reason, OtherReason = complaint.OtherReason });
                });
            });

            api.MapGet("/Complaint/reasons", (HttpContext c, int skip, int take) => Authorized(c, me => Results.Ok(Paged(skip, State.ComplaintReasons.Skip(skip).Take(take).ToList()))));
        }

        IResult WithPost(HttpContext c, string postId, Func<Session, PostRecord, IResult> handler) => Authorized(c, me =>
        {
            var post = State.Posts.FirstOrDefault(p => p.Id == postId);
            return post == null ? Fail(404, "The post was not found.") : handler(me, post);
        });

        void MapApplication(RouteGroupBuilder api)
        {
            api.MapGet("/Buildings/buildingsforgroup/{buildingGroupId}", (string buildingGroupId) =>
            {
                lock (State)
                    return Results.Ok(State.Buildings.Where(b => buildingGroupId == State.BuildingGroupId)
                        .Select(b => new BuildingModelDto { BuildingId = b.Id, BuildingName = b.Name }).ToList());
            });

            api.MapGet("/Buildings", (HttpContext c, string buildingId) => WithBuilding(c, buildingId, b =>
                Results.Ok(new BuildingDto { Id = b.Id, Name = b.Name, Address = b.Address, BuildingInfo = b.BuildingInfo })));

            api.MapGet("/application/conciergeservices", (HttpContext c, string buildingId) => WithBuilding(c, buildingId, b =>
                Results.Ok(b.Services.Select(s => new ServiceDto { Name = s.Name, Uri = s.Uri, ImagePath = State.ImagePath(s.Image) }).ToList())));

            api.MapGet("/Application/communityteam", (HttpContext c, string buildingId) => WithBuilding(c, buildingId, b =>
                Results.Ok(new CommunityTeamResponse { Data = b.CommunityTeam.Select(State.User).Where(u => u != null).Select(State.UserBase).ToList() })));

            api.MapGet("/AppAttribute/categories", (HttpContext c, string buildingId) => WithBuilding(c, buildingId, b =>
            {
                foreach (var attribute in b.AppAttributeCategories.SelectMany(x => x.AppAttributes))
                    State.AppAttribute(b, attribute);
                return Results.Ok(b.AppAttributeCategories.Where(x => x.IsShow && !x.IsDeleted).OrderBy(x => x.SortOrder).ToList());
            }));

            api.MapGet("/AppAttribute", (HttpContext c, string appAttributeId) => Authorized(c, me =>
            {
                var building = State.Buildings.FirstOrDefault(b => b.AppAttributeCategories.Any(x => x.AppAttributes.Any(a => a.Id == appAttributeId)));
                if (building == null)
                    return Fail(404, "The attribute was not found.");
                return Results.Ok(State.AppAttribute(building, building.AppAttributeCategories.SelectMany(x => x.AppAttributes).First(a => a.Id == appAttributeId)));
            }));

            api.MapGet("/application/faq", (HttpContext c, int skip, int take) => Authorized(c, me => Results.Ok(State.Faq.Skip(skip).Take(take).ToList())));

            api.MapPost("/application/feedback", async (HttpContext c) =>
            {
                var text = await Body<string>(c);
                return Authorized(c, me =>
                {
                    if (string.IsNullOrWhiteSpace(text))
                        return Fail(400, "The feedback is empty.");
                    State.Feedback.Add(new FeedbackRecord { UserId = me.User.Id, Text = text, Date = DateTimeOffset.Now });
                    return Results.Ok(true);
                });
            });

            // Answers the caller's pending survey of that type in that building, or an empty survey.
            api.MapGet("/Survey/IsAnyPendingSurvey", (HttpContext c, string buildingId, int surveyType) => Authorized(c, me =>
            {
                var survey = State.Surveys.FirstOrDefault(s => s.UserId == me.User.Id && s.Type == surveyType && s.IsPending && (buildingId == null || s.BuildingId == buildingId));
                return Results.Ok(survey == null ? new Survey() : State.Survey(survey));
            }));

            // A submitted answer ends the survey; a dismissal (IsDeleteNow) leaves it pending.
            api.MapPost("/Survey/CreateSurvey", async (HttpContext c, int surveyType) =>
            {
                var answer = await Body<SurveyViewModel>(c);
                return Authorized(c, me =>
                {
                    if (answer == null)
                        return Fail(400, "No survey was sent.");
                    var survey = State.Surveys.FirstOrDefault(s => s.Id == answer.Id && s.UserId == me.User.Id);
                    if (survey == null)
                        State.Surveys.Add(survey = new SurveyRecord { Id = State.NewId("survey"), UserId = me.User.Id, BuildingId = answer.BuildingId, Type = surveyType, RemindDate = DateTime.Now });
                    if (answer.IsSurveySubmitted)
                    {
                        survey.IsSubmitted = true;
                        survey.Count = answer.Count;
                    }
                    survey.IsDeleteNow = answer.IsDeleteNow;
                    return Results.Ok(State.Survey(survey));
                });
            });

            api.MapDelete("/Survey/DeleteSurvey", async (HttpContext c, int surveyType) =>
            {
                var ids = await Body<List<string>>(c) ?? new List<string>();
                return Authorized(c, me =>
                {
                    foreach (var survey in State.Surveys.Where(s => ids.Contains(s.Id) && s.UserId == me.User.Id))
                        survey.IsDeleted = true;
                    return Results.Ok(true);
                });
            });
        }

        IResult WithBuilding(HttpContext c, string buildingId, Func<BuildingRecord, IResult> handler) => Authorized(c, me =>
        {
            var building = State.Buildings.FirstOrDefault(b => b.Id == buildingId);
            return building == null ? Fail(404, "The building was not found.") : handler(building);
        });

        static async Task<T> Body<T>(HttpContext c)
        {
            try
            {
                return await c.Request.ReadFromJsonAsync<T>(Json);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>A form field, trimmed; enums and other values serialised as JSON arrive quoted.</summary>
        static string Field(IFormCollection form, string name)
        {
            var value = form[name].FirstOrDefault()?.Trim();
            if (value != null && value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                value = value.Substring(1, value.Length - 2);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        static T? EnumField<T>(IFormCollection form, string name) where T : struct =>
            Enum.TryParse<T>(Field(form, name), true, out var value) ? value : (T?)null;

        static DateTime? DateField(IFormCollection form, string name) =>
            DateTime.TryParse(Field(form, name), CultureInfo.InvariantCulture, DateTimeStyles.None, out var value) ? value : (DateTime?)null;

        /// <summary>A page past the end is null, the app's end-of-list signal; the first page is a list, empty or not.</summary>
        static List<T> Paged<T>(int skip, List<T> page) => skip > 0 && page.Count == 0 ? null : page;

        static DateTime? QueryDate(string value) =>
            DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : (DateTime?)null;

        static async Task<byte[]> ImageBytes(IFormCollection form)
        {
            var file = form.Files.GetFile("Image");
            if (file == null || file.Length == 0)
                return null;
            using (var memory = new MemoryStream())
            {
                await file.CopyToAsync(memory);
                return memory.ToArray();
            }
        }
    }
}
