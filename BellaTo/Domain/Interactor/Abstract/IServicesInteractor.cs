/*
 * Declares fetching concierge services in a Response, with force defaulting to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IServicesInteractor
	{
		Task<Response<IEnumerable<ConciergeService>>> GetServices(bool force = false);
	}
}
