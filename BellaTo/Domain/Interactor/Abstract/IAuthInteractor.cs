/*
 * Declares sign-in and registration: password reset and change, login, and resident or instructor
 * registration with an optional photo stream. It also covers email checks, token access and
 * logout. The two register models and ProfilePhotoFile live as properties on the interactor rather
 * than being passed with each call.
 */
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IAuthInteractor
	{
		Task<Response<bool>> ForgotPassword(string email);
		Task<Response<bool>> ChangePassword(string oldPassword, string newPassword);
        Task<Response<Model.Api.LoginResponseModel>> Login(string username, string password);
		Task<Response<bool>> RegisterResident(Model.Api.ResidentRegisterModel registerModel, Stream imageStream = null);
		Task<Response<bool>> RegisterInstructor(InstructorRegisterModel registerModel, Stream imageStream = null);
		/// <summary>
		/// params lets callers pass zero or more SkillEnum values directly.
		/// </summary>
		List<SkillsList> GetInstructorSkills(params Utils.Enums.SkillEnum[] selectedSkills);
		Task<Response<bool>> ResendEmail(string email);
		Task<Response<bool>> EmailExist(string email);
		Model.Api.ResidentRegisterModel ResidentRegisterModel { get; }
		InstructorRegisterModel InstructorRegisterModel { get; }
		MediaFile ProfilePhotoFile { get; set; }
		bool TokenExists { get; }
		Task<Token> GetToken();
        Task Logout(bool isTokenExist = true);
	}
}
