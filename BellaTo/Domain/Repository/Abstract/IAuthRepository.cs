/*
 * Authentication and sign-up: login, password recovery and change, registration, email checks,
 * token access and logout. TokenExists is a synchronous property, while GetToken must be awaited.
 */
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IAuthRepository
    {
        bool TokenExists { get; }

        Task<LoginResponseModel> Login(string username, string password);

        Task<bool> ForgotPassword(string email);

        Task<bool> ChangePassword(string oldPassword, string newPassword);

        /// <summary>
        /// Registration returns the raw HttpResponseMessage, so callers read the status and body
        /// themselves. The photo stream is optional and defaults to null.
        /// </summary>
        Task<HttpResponseMessage> RegisterResident(ResidentRegisterModel residentRegisterModel, Stream imageStream = null);

        Task<HttpResponseMessage> RegisterInstructor(InstructorRegisterDto instructorRegisterDto, Stream imageStream = null);

        Task<HttpResponseMessage> ResendEmail(string email);

        Task<bool> EmailExist(string email);

        Task<Token> GetToken();

        Task Logout(bool isTokenExist = true);
    }
}
