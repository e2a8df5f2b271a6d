/*
 * Building data: the building itself, its residents, and its app attributes, looked up by building
 * id or by attribute id. Three getters take a force flag that defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using Refit;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IBuildingRepository
    {
        Task<BuildingDto> GetBuilding(string buildingId, bool force = false);

        /// <summary>
        /// Residents come in pages set by skip and take, and are narrowed by name.
        /// </summary>
        Task<IEnumerable<UserBaseDto>> GetResidents(string buildingId, int skip, int take, string name);

        Task<List<AppAttributeServices>> GetAppAttributes(string buildingId, bool force = false);

        Task<AppAttribute> GetAppAttributesById(string appAttributeId, bool force = false);
    }
}
