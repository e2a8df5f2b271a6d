/*
 * Carries a user's id, first and last name and image path.
 */
namespace BellaTo.Domain.Model.Api
{
    public class UserBaseDto
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public ImagePathDto ImagePath { get; set; }
    }
}
