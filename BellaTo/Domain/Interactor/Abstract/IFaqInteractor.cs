/*
 * Declares fetching FAQ items in a Response, with force defaulting to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IFaqInteractor
	{
		Task<Response<IEnumerable<FaqItem>>> GetFaq(bool force = false);
	}
}
