/*
 * A guest named by email, first name and last name.
 */
namespace BellaTo.Domain.Model.Api
{
    public class GuestDto
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
