/*
 * Plain address record; every part, zip code included, is a free-form string.
 */
namespace BellaTo.Domain
{
    public class Address
    {
        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        public string Apartment { get; set; }

        public string StreetAddress { get; set; }
    }
}
