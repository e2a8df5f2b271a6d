/*
 * Sign-in reply naming the signed-in user's id and Role.
 */
namespace BellaTo.Domain.Model.Api
{
    public class LoginResponseModel
    {
        public Role Role { get; set; }
        public string UserId { get; set; }
    }
}
