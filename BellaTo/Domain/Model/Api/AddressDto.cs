/*
 * Holds a postal address exchanged with the API.
 */
using Newtonsoft.Json;

namespace BellaTo.Domain.Model.Api
{
    public class AddressDto
    {
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }

        public string Apartment { get; set; }

        /// <summary>
        /// Both Newtonsoft and System.Text.Json map this property to the JSON name Street.
        /// </summary>
        [JsonProperty("Street")]
        [System.Text.Json.Serialization.JsonPropertyName("Street")]
        public string StreetAddress { get; set; }
    }

}
