/*
 * Declares place lookups: converting a PlacesSearchBar Place into an Address, autocomplete by
 * text, and details by place id.
 */
using DurianCode.PlacesSearchBar;
using BellaTo.Domain.Model.Api;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface ILocationInteractor
	{
		Task<Address> DeserializeAddress(Place place);
		Task<Response<GooglePlaceAutoCompleteResult>> GetPlaces(string text);
		Task<Response<GooglePlace>> GetPlaceDetails(string placeId);
	}
}
