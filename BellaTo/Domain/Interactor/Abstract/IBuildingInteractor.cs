/*
 * Declares building lookups wrapped in Response: building info, tab data, community team, app
 * attributes and building lists. GetResidents takes paging and a name filter matching the API call
 * of the same name.
 */
using BellaTo.Domain.Model.Domain;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IBuildingInteractor
	{
		Task<Response<BuildingInfo>> GetBuildingInfo(string buildingId);
		Task<Response<MyBuildingTab>> GetMyBuildingTab(bool force = false);
        Task<Response<IEnumerable<UserBase>>> GetCommunityTeam(bool force = false);
		Task<Response<IEnumerable<UserBase>>> GetResidents(string buildingId, int skip, int take, string name);
		Task<Response<IEnumerable<BuildingModel>>> GetBuildings();
		Task<Response<List<AppAttributeServices>>> GetAppAttributes(bool force = false);
		Task<Response<AppAttribute>> GetAppAttributesById(string appAttributeId, bool force = false);
	}
}
