/*
 * A UserBase that also carries an email and separate first and last names; the inherited FullName
 * is not derived from them.
 */
namespace BellaTo.Domain
{
    public class Guest : UserBase
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
