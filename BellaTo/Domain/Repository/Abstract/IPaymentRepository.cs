/*
 * Card payment operations built on Stripe TokenCreateOptions: getting a token, attaching, changing
 * or detaching a card, and reading payment date data.
 */
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;
using Stripe;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IPaymentRepository
    {
        /// <summary>
        /// The return type is written as Stripe.Token so it is not confused with the app's own
        /// Token type that IAuthRepository.GetToken returns.
        /// </summary>
        Task<Stripe.Token> GetStripeToken(TokenCreateOptions stripeTokenCreateOptions);

        Task<CreditCardResponseModel> AttachCard(TokenCreateOptions stripeTokenCreateOptions);

        Task<bool> DettachCard();

        Task<CreditCardResponseModel> ChangeCard(TokenCreateOptions stripeTokenCreateOptions);

        Task<PaymentResponseModel> GetPaymentDate();
    }
}
