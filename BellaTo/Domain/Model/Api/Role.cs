/*
 * User roles. The first member, Resident, is the default value 0.
 */
namespace BellaTo.Domain.Model.Api
{
    public enum Role
    {
        Resident,
        Instructor,
        Other
    }
}
