/*
 * Describes the backend HTTP API as a Refit interface: Refit generates the client, and each method
 * becomes one request whose verb, path and encoding come from its attributes. Parameters not named
 * in the route template are sent as query string values under their C# names, so renaming a
 * parameter changes what the server receives. Methods that carry the Authorization: Bearer header
 * are the signed-in calls. The token, forgot-password, both registration, resend-email,
 * email-exists and building-group calls send no such header. Methods returning HttpResponseMessage
 * hand back the raw response for the caller to check, while typed results are read from the
 * response body and raise Refit's ApiException on a non-success status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Enums;
using Newtonsoft.Json;
using Refit;

namespace BellaTo.Domain.Api
{
	public interface IBellaToApi
	{
		/// <summary>
		/// TokenRequest is sent as a form-urlencoded body, and buildingId is added separately to
		/// the query string.
		/// </summary>
		[Post("/token")]
		Task<TokenResponse> GetAuthToken([Body(BodySerializationMethod.UrlEncoded)]TokenRequest tokenRequest, [Query]string buildingId);

		/// <summary>
		/// With the Serialized method, the single email string is written as a JSON string body
		/// rather than as a form field or query value.
		/// </summary>
		[Put("/Account/forgotpassword")]
		Task<HttpResponseMessage> ForgotPassword([Body(BodySerializationMethod.Serialized)] string email);

		/// <summary>
		/// Each argument becomes one multipart part named by its AliasAs value, so the alias, not
		/// the C# name, is the field the server sees. The apartment goes under the dotted name
		/// Address.Apartment and the photo as a StreamPart. Birthday, MovedIn and LeaseExpires are
		/// plain strings, so their date format is set by the caller.
		/// </summary>
		[Multipart]
		[Post("/account/register")]
		Task<HttpResponseMessage> Register(
			[AliasAs("Role")] Role role,
			[AliasAs("BuildingId")] string buildingId,
			[AliasAs("BuildingType")] BuildingTypeEnum buildingType,
			[AliasAs("Email")] string email,
			[AliasAs("Password")] string password,
			[AliasAs("FirstName")] string firstName,
			[AliasAs("LastName")] string lastName,
			[AliasAs("PhoneNumber")] string phoneNumber,
			[AliasAs("Birthday")] string birthday,
			[AliasAs("MovedIn")] string movedIn,
			[AliasAs("LeaseExpires")] string leaseExpires,
			[AliasAs("Gender")] Gender gender,
			[AliasAs("Image")] StreamPart image,
			[AliasAs("WorkPlace")] string workPlace,
			[AliasAs("BuildingChooseReason")] string buildingChooseReason,
			[AliasAs("Address.Apartment")] string apt);

		/// <summary>
		/// Compared with resident signup, this adds Secret, the full set of Address.* parts,
		/// DistanceFromHome and a Skills array. It sends no building id, building type or lease
		/// dates.
		/// </summary>
		[Multipart]
		[Post("/Account/instructors/register")]
		Task<HttpResponseMessage> RegisterInstructor(
			[AliasAs("Secret")] string secret,
			[AliasAs("Role")] Role role,
			[AliasAs("Email")] string email,
			[AliasAs("Password")] string password,
			[AliasAs("FirstName")] string firstName,
			[AliasAs("LastName")] string lastName,
			[AliasAs("PhoneNumber")] string phoneNumber,
			[AliasAs("Birthday")] string birthday,
			[AliasAs("Gender")] Gender gender,
			[AliasAs("Image")] StreamPart image,
			[AliasAs("WorkPlace")] string workPlace,
			[AliasAs("Address.City")] string city,
			[AliasAs("Address.State")] string state,
			[AliasAs("Address.ZipCode")] string zipCode,
			[AliasAs("Address.Apartment")] string apartment,
			[AliasAs("Address.StreetAddress")] string streetAddress,
			[AliasAs("DistanceFromHome")] string distanceFromHome,
			[AliasAs("Skills")] string[] skills);

		[Post("/Account/password/change")]
		[Headers("Authorization: Bearer")]
		Task<HttpResponseMessage> ChangePassword([Body(BodySerializationMethod.Serialized)] ChangePasswordModel changePasswordModel);

		[Get("/profile")]
		[Headers("Authorization: Bearer")]
		Task<ProfileDto> GetProfile();

		/// <summary>
		/// Shares PUT /profile with UpdateInstructorProfile, but sends the resident part set:
		/// building type, lease dates and building choice reason. It sends no image; the photo goes
		/// through UpdateProfilePhoto instead.
		/// </summary>
		[Multipart]
		[Put("/profile")]
		[Headers("Authorization: Bearer")]
		Task<ProfileDto> UpdateProfile(
			[AliasAs("BuildingType")] BuildingTypeEnum buildingType,
			[AliasAs("Email")] string email,
			[AliasAs("FirstName")] string firstName,
			[AliasAs("LastName")] string lastName,
			[AliasAs("PhoneNumber")] string phoneNumber,
			[AliasAs("Birthday")] string birthday,
			[AliasAs("MovedIn")] string movedIn,
			[AliasAs("LeaseExpires")] string leaseExpires,
			[AliasAs("Gender")] Gender gender,
			[AliasAs("WorkPlace")] string workPlace,
			[AliasAs("BuildingChooseReason")] string buildingChooseReason,
			[AliasAs("Address.Apartment")] string apt);

		/// <summary>
		/// Same endpoint as UpdateProfile, but it sends Role instead of BuildingType, along with
		/// the instructor's address, distance and skills parts.
		/// </summary>
		[Multipart]
		[Put("/profile")]
		[Headers("Authorization: Bearer")]
		Task<ProfileDto> UpdateInstructorProfile(
			[AliasAs("Role")] Role role,
			[AliasAs("Email")] string email,
			[AliasAs("FirstName")] string firstName,
			[AliasAs("LastName")] string lastName,
			[AliasAs("PhoneNumber")] string phoneNumber,
			[AliasAs("Birthday")] string birthday,
			[AliasAs("Gender")] Gender gender,
			[AliasAs("WorkPlace")] string workPlace,
			[AliasAs("Address.City")] string city,
			[AliasAs("Address.State")] string state,
			[AliasAs("Address.ZipCode")] string zipCode,
			[AliasAs("Address.Apartment")] string apartment,
			[AliasAs("Address.StreetAddress")] string streetAddress,
			[AliasAs("DistanceFromHome")] string distanceFromHome,
			[AliasAs("Skills")] string[] skills);

		[Multipart]
		[Put("/profile/image")]
		[Headers("Authorization: Bearer")]
		Task<ProfileDto> UpdateProfilePhoto([AliasAs("Image")] StreamPart image);

		/// <summary>
		/// The dates, paging and building id all go to the query string; if privateStatus or isFull
		/// is left null, Refit leaves it out of the query.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Get("/Events")]
		Task<System.Collections.Generic.IEnumerable<EventDto>> GetEvents(int skip, int take, DateTime fromDate, DateTime toDate, string buildingId, EventPrivateStatus? privateStatus = null, bool? isFull = null);

		/// <summary>
		/// Unlike GetEvents, the dates here are strings, so the caller chooses their format.
		/// instructorId fills the route and the other arguments become query values.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Get("/Events/instructors/{instructorId}")]
		Task<System.Collections.Generic.IEnumerable<InstructorEventDto>> GetInstructorEvents(int skip, int take,string fromDate, string toDate, string instructorId);

		/// <summary>
		/// Results come wrapped in CountDataResponse rather than as a bare sequence, unlike the
		/// other event lists.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Get("/Events/sub")]
		Task<CountDataResponse<InstructorEventDto>> GetSubEvents(int skip, int take, string fromDate, string toDate);

		[Headers("Authorization: Bearer")]
		[Put("/events/requestsub/{eventId}")]
		Task<InstructorEventDto> RequestSub(string eventId);

		[Headers("Authorization: Bearer")]
		[Put("/events/sub/{eventId}")]
		Task<InstructorEventDto> Sub(string eventId);

		[Headers("Authorization: Bearer")]
		[Post("/events/checkin/{eventId}/{userId}")]
		Task<InstructorEventDto> CheckIn(string eventId, string userId);

		[Headers("Authorization: Bearer")]
		[Post("/events/checkout/{eventId}/{userId}")]
		Task<InstructorEventDto> CheckOut(string eventId, string userId);

		[Headers("Authorization: Bearer")]
		[Post("/events/guest/{eventId}")]
		Task<InstructorEventDto> AddGuest(string eventId, [Body(BodySerializationMethod.Serialized)] GuestDto guest);

		/// <summary>
		/// buildingId fills the route, while skip, take and name are marked as query values.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Get("/Residents/instructor/{buildingId}")]
		Task<CountDataResponse<UserBaseDto>> GetResidents(string buildingId, [Query]int skip, [Query]int take, [Query]string name);

		/// <summary>
		/// eventId is not in the route template, so it travels as a query value, while the member
		/// ids form the JSON body.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Put("/events/members")]
		Task<InstructorEventDto> AddMembers(string eventId, [Body(BodySerializationMethod.Serialized)] string[] members);

		/// <summary>
		/// GetEvent and GetInstructorEvent hit the same GET route and differ only in the type the
		/// response body is read into.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Get("/Events/{eventId}")]
		Task<EventDto> GetEvent(string eventId);

		[Headers("Authorization: Bearer")]
		[Get("/Events/{eventId}")]
		Task<InstructorEventDto> GetInstructorEvent(string eventId);

		/// <summary>
		/// residentsAttended is not part of the route and is sent as a query value on the POST.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Post("/Events/submit/{eventId}")]
		Task<InstructorEventDto> SubmitEvent(string eventId, int residentsAttended);

		/// <summary>
		/// eventPrice and useCredits ride in the query string; a null useCredits is omitted.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Post("/events/attendance/{eventId}")]
		Task<EventDto> PostAttendance(string eventId, double eventPrice, bool? useCredits = null);

		[Headers("Authorization: Bearer")]
		[Delete("/events/attendance/{eventId}")]
		Task<EventDto> DeleteAttendance(string eventId);

		[Headers("Authorization: Bearer")]
		[Put("/Events/decline/{eventId}")]
		Task<EventDto> DeclineEvent(string eventId);

		[Headers("Authorization: Bearer")]
		[Get("/application/faq")]
		Task<System.Collections.Generic.IEnumerable<FaqDto>> GetFaq(int skip, int take);

		[Headers("Authorization: Bearer")]
		[Post("/application/feedback")]
		Task<bool> PostFeedback([Body(BodySerializationMethod.Serialized)] string feedback);

		[Headers("Authorization: Bearer")]
		[Get("/application/conciergeservices")]
		Task<System.Collections.Generic.IEnumerable<ServiceDto>> GetServices(string buildingId);

		[Headers("Authorization: Bearer")]
		[Get("/Buildings")]
		Task<BuildingDto> GetBuilding(string buildingId);

		[Headers("Authorization: Bearer")]
		[Get("/AppAttribute/categories")]
		Task<System.Collections.Generic.List<Model.Domain.AppAttributeServices>> GetAppAttribute(string buildingId);

		[Headers("Authorization: Bearer")]
		[Get("/AppAttribute")]
		Task<Model.Domain.AppAttribute> GetAppAttributeById(string appAttributeId);

		[Headers("Authorization: Bearer")]
		[Get("/Application/communityteam")]
		Task<CommunityTeamResponse> GetCommunityTeam(string buildingId);

		/// <summary>
		/// The Stripe token model is posted form-urlencoded, the same way ChangeCard sends it.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Post("/Account/card/attach")]
		Task<CreditCardResponseModel> AttachCard([Body(BodySerializationMethod.UrlEncoded)]StripeTokenModel stripeTokenModel);

		/// <summary>
		/// Returns the raw response, so a failed detach shows up as a status code rather than an
		/// exception.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Delete("/Account/card/detach")]
		Task<HttpResponseMessage> DettachCard();

		[Headers("Authorization: Bearer")]
		[Put("/Account/card/change")]
		Task<CreditCardResponseModel> ChangeCard([Body(BodySerializationMethod.UrlEncoded)]StripeTokenModel stripeTokenModel);

		[Headers("Authorization: Bearer")]
		[Get("/Profile/payment")]
		Task<PaymentResponseModel> GetPaymentDate();

		[Headers("Authorization: Bearer")]
		[Get("/Post")]
		Task<System.Collections.Generic.IEnumerable<PostDto>> GetPosts(int skip, int take, string buildingId = null);

		/// <summary>
		/// text becomes a plain part and the image a part named Image; both default to null, so a
		/// post may carry either one alone.
		/// </summary>
		[Multipart]
		[Headers("Authorization: Bearer")]
		[Post("/Post")]
		Task<PostDto> Post(string text = null, [AliasAs("Image")] StreamPart image = null);

		[Headers("Authorization: Bearer")]
		[Get("/Post/{postId}")]
		Task<PostDto> GetPost(string postId);

		[Headers("Authorization: Bearer")]
		[Post("/Post/like/{postId}")]
		Task<PostDto> LikePost(string postId);

		[Headers("Authorization: Bearer")]
		[Delete("/Post/like/{postId}")]
		Task<PostDto> UnlikePost(string postId);

		[Headers("Authorization: Bearer")]
		[Post("/Post/comment")]
		Task<CommentDto> CommentPost(CommentModel model);

		[Headers("Authorization: Bearer")]
		[Post("/Post/complaint")]
		Task<ComplaintDto> ReportPost(ComplaintModel model);

		[Headers("Authorization: Bearer")]
		[Get("/Like/{postId}")]
		Task<System.Collections.Generic.IEnumerable<UserBaseDto>> GetLikedPeople(string postId, int skip, int take);

		/// <summary>
		/// The page size goes out under the query name limit, not take as in the neighbouring paged
		/// calls.
		/// </summary>
		[Get("/Comment/{contentId}")]
		[Headers("Authorization: Bearer")]
		Task<System.Collections.Generic.IEnumerable<CommentDto>> GetComments(string contentId, int skip, int limit);

		[Headers("Authorization: Bearer")]
		[Get("/Complaint/reasons")]
		Task<System.Collections.Generic.IEnumerable<ComplaintDto>> GetComplaints(int skip, int take);

		[Headers("Authorization: Bearer")]
		[Delete("/Post/{postId}")]
		Task<PostDto> DeletePost(string postId);

		[Headers("Authorization: Bearer")]
		[Put("/PushNotification/enable/{registrationId}")]
		Task<HttpResponseMessage> EnableNotifications(string registrationId, NotificationRequest model);

		/// <summary>
		/// changeStatus is sent as a query value on this DELETE.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Delete("/PushNotification/unregister/{registrationId}")]
		Task<HttpResponseMessage> DisableNotifications(string registrationId, bool changeStatus);

		/// <summary>
		/// With no body attribute, address is sent in the query string of the POST.
		/// </summary>
		[Post("/Account/resendregisteremail")]
		Task<HttpResponseMessage> ResendEmail(string address);

		[Get("/Account/emailexists")]
		Task<bool> EmailExist(string email);

		[Get("/Buildings/buildingsforgroup/{buildingGroupId}")]
		Task<System.Collections.Generic.IEnumerable<BuildingModelDto>> GetBuildings(string buildingGroupId);

		/// <summary>
		/// The survey model forms the JSON body, and surveyType is sent as a query integer.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Post("/Survey/CreateSurvey")]
		Task<Survey> CreateSurvey([Body(BodySerializationMethod.Serialized)] SurveyViewModel viewModel, int surveyType);

		/// <summary>
		/// A DELETE that carries a JSON body holding the survey id list, with userId and surveyType
		/// in the query string.
		/// </summary>
		[Headers("Authorization: Bearer")]
		[Delete("/Survey/DeleteSurvey")]
		Task<object> DeleteSurvey([Body(BodySerializationMethod.Serialized)] System.Collections.Generic.List<string> surveyesIds, string userId, int surveyType);

		[Headers("Authorization: Bearer")]
		[Get("/Survey/IsAnyPendingSurvey")]
		Task<Survey> IsAnyPendingSurvey(string buildingId, string userId, int surveyType);


		[Headers("Authorization: Bearer")]
		[Post("/PushNotification/ResetBadgeCount")]
		Task<HttpResponseMessage> ResetBadgeCount(string userId);
	}
}
