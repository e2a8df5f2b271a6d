/*
 * Wraps an API error body whose single field is keyed Error.
 */
using Newtonsoft.Json;

namespace BellaTo.Domain.Model.Api
{
    public class ApiErrorResponse
    {
        [JsonProperty("Error")]
        public ErrorDto Error { get; set; }
    }
}
