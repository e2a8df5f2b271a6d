/*
 * Loads the concierge service list from the application repository and maps the DTOs to
 * ConciergeService inside GetResponse.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Repository.Abstract;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class ServicesInteractor : BaseInteractor, IServicesInteractor
    {
        readonly IApplicationRepository _applicationRepository;
        readonly IDataStore _dataStore;
        readonly IMapper _mapper;

        public ServicesInteractor(
            IApplicationRepository applicationRepository,
            IDataStore dataStore,
            IMapper mapper)
        {
            _applicationRepository = applicationRepository;
            _dataStore = dataStore;
            _mapper = mapper;
        }

        /// <summary>
        /// force is passed straight to the repository. A null DTO list gives a null result rather
        /// than an empty sequence, so callers must check for null.
        /// </summary>
        public async Task<Response<IEnumerable<ConciergeService>>> GetServices(bool force = false)
        {
            return await GetResponse(async () =>
            {
                var servicesDto = await _applicationRepository.GetServices(force);
                return servicesDto == null ? null : _mapper.Map<IEnumerable<ConciergeService>>(servicesDto);
            });
        }
    }
}
