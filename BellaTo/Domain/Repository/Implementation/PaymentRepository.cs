/*
 * Manages the saved card through Stripe tokens and the app API. Card data is first turned into a
 * Stripe token with the public key, and only the token id is sent to attach or change the card.
 * Detaching reads the response status directly, and the payment date call goes through
 * GetAndHandleEx.
 */
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using Stripe;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation
{
    using Token = Stripe.Token;

    public class PaymentRepository : BaseRepository, IPaymentRepository
    {
        public PaymentRepository(IBellaToApi api, IDataStore dataStore) : base(api, dataStore)
        {
            
        }

        public async Task<Token> GetStripeToken(TokenCreateOptions stripeTokenCreateOptions)
        {
            return await GetAndHandleEx(async () =>
            {
                // Sets the process-wide Stripe key on each call, which affects every Stripe
                // service in use. The token service's own client goes to Config.StripeApiBase
                // where that is set, else to Stripe's address.
                Stripe.StripeConfiguration.SetApiKey(Config.StripeApiPublicKey);
                TokenService tokenService = new TokenService(new StripeClient(Config.StripeApiPublicKey, apiBase: Config.StripeApiBase));
                // Create is synchronous, so the lambda blocks the calling thread until the token
                // request returns.
                return tokenService.Create(stripeTokenCreateOptions);                 
            });
        }

        public async Task<CreditCardResponseModel> AttachCard(TokenCreateOptions stripeTokenCreateOptions)
        {
            return await GetAndHandleEx(async () =>
            {
                // GetStripeToken wraps its own call in GetAndHandleEx, so a token error passes
                // through that handler twice, inner then outer.
                Token token = await GetStripeToken(stripeTokenCreateOptions);
                return await _api.AttachCard(new StripeTokenModel(token.Id));
            });
        }

        public async Task<bool> DettachCard()
        {
            // Not wrapped in GetAndHandleEx; a non-success status comes back as false.
            var response = await _api.DettachCard();
            return response.IsSuccessStatusCode;
        }

        public async Task<CreditCardResponseModel> ChangeCard(TokenCreateOptions stripeTokenCreateOptions)
        {
            return await GetAndHandleEx(async () =>
            {
                Token token = await GetStripeToken(stripeTokenCreateOptions);
                return await _api.ChangeCard(new StripeTokenModel(token.Id));
            });
        }

        public async Task<PaymentResponseModel> GetPaymentDate()
        {
            return await GetAndHandleEx(async () =>
            {
                return await _api.GetPaymentDate();
            });
        }
    }
}
