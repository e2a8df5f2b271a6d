/*
 * Loads the FAQ from the application repository and maps it to FaqItem domain objects, with the
 * work run through GetResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class FaqInteractor : BaseInteractor, IFaqInteractor
    {
        private readonly IMapper _mapper;
        private readonly IApplicationRepository _applicationRepository;

        public FaqInteractor(IApplicationRepository applicationRepository, IMapper mapper)
        {
            _applicationRepository = applicationRepository;
            _mapper = mapper;
        }

        public async Task<Response<IEnumerable<FaqItem>>> GetFaq(bool force = false)
        {
            return await GetResponse(async () =>
            {
                var faq = await _applicationRepository.GetFaq();

                // AutoMapper maps each item in the repository's collection to a FaqItem and
                // returns the results as a single sequence.
                return _mapper.Map<IEnumerable<FaqItem>>(faq);
            });
        }
    }
}
