/*
 * Place lookup: a free-text search returns autocomplete results, and a place id string fetches the
 * details of one place.
 */
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface ILocationRepository
    {
        Task<GooglePlaceAutoCompleteResult> GetPlaces(string text);

        Task<GooglePlace> GetPlaceDetails(string placeId);
    }
}
