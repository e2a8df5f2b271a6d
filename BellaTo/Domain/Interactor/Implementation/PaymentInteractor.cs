/*
 * Forwards card and payment-date operations to the payment repository, each wrapped in
 * GetResponse, and adds no logic of its own. AttachCard and ChangeCard accept Stripe
 * TokenCreateOptions as built by the caller and pass them on without creating a token here.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using Stripe;
using Xamarin.Forms;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class PaymentInteractor : BaseInteractor, IPaymentInteractor
    {
        readonly IPaymentRepository _paymentRepository;
        readonly IDataStore _dataStore;
        readonly IMapper _mapper;

        public PaymentInteractor(
            IPaymentRepository paymentRepository,
            IDataStore dataStore,
            IMapper mapper)
        {
            _paymentRepository = paymentRepository;
            _dataStore = dataStore;
            _mapper = mapper;
        }

        /// <summary>
        /// The repository's CreditCardResponseModel is returned as is, with no mapping.
        /// </summary>
        public async Task<Response<CreditCardResponseModel>> AttachCard(TokenCreateOptions stripeTokenCreateOptions)
        {
            return await GetResponse(async () =>
           {
               return await _paymentRepository.AttachCard(stripeTokenCreateOptions);
           });
        }

        /// <summary>
        /// Takes no card identifier, so which card is removed is decided by the repository.
        /// </summary>
        public async Task<Response<bool>> DettachCard()
        {
            return await GetResponse(async () =>
            {
                return await _paymentRepository.DettachCard();
            });
        }

        public async Task<Response<CreditCardResponseModel>> ChangeCard(TokenCreateOptions stripeTokenCreateOptions)
        {
            return await GetResponse(async () =>
            {
                return await _paymentRepository.ChangeCard(stripeTokenCreateOptions);
            });
        }

        /// <summary>
        /// Returns the repository's PaymentResponseModel unchanged.
        /// </summary>
        public async Task<Response<PaymentResponseModel>> GetPaymentDate()
        {
            return await GetResponse(async () =>
            {
                return await _paymentRepository.GetPaymentDate();
            });
        }
    }
}
