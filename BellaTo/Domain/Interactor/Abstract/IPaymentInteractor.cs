/*
 * Declares card attach, change and detach using Stripe TokenCreateOptions, plus a payment date
 * lookup, each wrapped in Response.
 */
using BellaTo.Domain.Model.Api;
using Stripe;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IPaymentInteractor
    {
        Task<Response<CreditCardResponseModel>> AttachCard(TokenCreateOptions stripeTokenCreateOptions);
        Task<Response<bool>> DettachCard();
        Task<Response<CreditCardResponseModel>> ChangeCard(TokenCreateOptions stripeTokenCreateOptions);
        Task<Response<PaymentResponseModel>> GetPaymentDate();
    }
}
