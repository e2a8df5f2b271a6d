/*
 * Carries the current and the new password for a password change.
 */
namespace BellaTo.Domain.Model.Api
{
    public class ChangePasswordModel
    {
        public string OldPassword { get; set; }
        public string NewPassword { get; set; }
    }
}
