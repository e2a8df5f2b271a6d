using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// Google Places autocomplete reply: its status and the predicted places.
    /// </summary>
    public class GooglePlaceAutoCompleteResult
    {
        public string Status { get; set; }

        [JsonPropertyName("predictions")]
        public List<GooglePlacePrediction> AutoCompletePlaces { get; set; }
    }

    public class GooglePlacePrediction
    {
        public string Description { get; set; }

        [JsonPropertyName("place_id")]
        public string PlaceId { get; set; }
    }
}
