/*
 * Serves building data by calling the building and application repositories and converting their
 * DTOs to domain models with AutoMapper, each inside a delegate given to the inherited
 * GetResponse. Most reads take a force flag that is passed straight to the repository, and
 * GetMyBuildingTab finds its building through the inherited GetBuildingId instead of a parameter.
 */
using AutoMapper;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class BuildingInteractor : BaseInteractor, IBuildingInteractor
    {
        private readonly IMapper _mapper;
        private readonly IBuildingRepository _buildingRepository;
        private readonly IApplicationRepository _applicationRepository;

        public BuildingInteractor(IBuildingRepository buildingRepository,
                                  IApplicationRepository applicationRepository,
                                  IMapper mapper)
        {
            _mapper = mapper;
            _buildingRepository = buildingRepository;
            _applicationRepository = applicationRepository;
        }

        public async Task<Response<BuildingInfo>> GetBuildingInfo(string buildingId)
        {
            return await GetResponse(async () =>
            {
                // Passes true where GetMyBuildingTab passes its force flag, so this lookup always
                // asks the repository for fresh data.
                var buildingDto = await _buildingRepository.GetBuilding(buildingId, true);

                return _mapper.Map<BuildingInfo>(buildingDto);
            });
        }

        public async Task<Response<List<AppAttributeServices>>> GetAppAttributes(bool force = false)
        {
            return await GetResponse(async () =>
            {
                // Uses a fixed literal as the building id instead of GetBuildingId(), so the
                // result does not depend on the user's current building.
                return await _buildingRepository.GetAppAttributes("Secret_BuildingId", force);
            });
        }

        public async Task<Response<AppAttribute>> GetAppAttributesById(string appAttributeId, bool force = false)
        {
            return await GetResponse(async () =>
            {
                return await _buildingRepository.GetAppAttributesById(appAttributeId, force);
            });
        }

        public async Task<Response<MyBuildingTab>> GetMyBuildingTab(bool force = false)
        {
            return await GetResponse(async () =>
            {
                var buildingDto = await _buildingRepository.GetBuilding(GetBuildingId(), force);

                // Only the MyBuildingTab part of the building is mapped; if the repository
                // returned null, reading it would throw inside the delegate.
                return _mapper.Map<MyBuildingTab>(buildingDto.MyBuildingTab);
            });
        }

        /// <summary>
        /// The building's community team, from the cache unless force is given.
        /// </summary>
        public async Task<Response<IEnumerable<UserBase>>> GetCommunityTeam(bool force = false)
        {
            return await GetResponse(async () =>
            {
                var communityTeam = await _applicationRepository.GetCommunityTeam(force);

                return _mapper.Map<IEnumerable<UserBase>>(communityTeam);
            });
        }

        public async Task<Response<IEnumerable<UserBase>>> GetResidents(string buildingId, int skip, int take, string name)
        {
            return await GetResponse(async () =>
            {
                // skip and take page through the residents, for example skip 40 and take 20 for
                // the third page of twenty, and name is passed on unchanged as a filter.
                var residents = await _buildingRepository.GetResidents(buildingId, skip, take, name);

                return _mapper.Map<IEnumerable<UserBase>>(residents);
            });
        }

        public async Task<Response<IEnumerable<BuildingModel>>> GetBuildings()
        {
            return await GetResponse(async () =>
            {
                var buildingModelDtos = await _applicationRepository.GetBuildings();

                return _mapper.Map<IEnumerable<BuildingModel>>(buildingModelDtos);
            });
        }
    }
}
