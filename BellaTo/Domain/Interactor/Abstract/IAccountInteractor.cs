/*
 * Declares the account contract: fetching, updating and photo-uploading the profile and sending
 * feedback, each wrapped in Response, plus a synchronous user id read and a ProfileUpdated event.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IAccountInteractor
	{
		Task<Response<Profile>> GetProfile();
		Task<Response<bool>> SendFeedback(string feedback);
		Task<Response<bool>> UpdateProfile(Profile profile);
        Task<Response<bool>> UpdateInstructorProfile(Profile profile);
		Task<Response<bool>> UpdateProfilePhoto(Stream stream);
		string GetUserId();
		event EventHandler<Profile> ProfileUpdated;
	}
}
