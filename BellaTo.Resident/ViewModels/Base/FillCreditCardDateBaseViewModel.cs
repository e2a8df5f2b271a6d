/*
 * Shared base for resident screens that collect a credit card's number, expiry date and CVV. Each
 * field is a ValidatableObject whose rules are registered once, from the constructor, through
 * AddValidations. The per-field validate commands check a single field without setting errors,
 * while Validate checks all three with errors set. ConfirmCommand forwards to OnConfirm, which
 * each subclass supplies together with what it does with the payment interactor.
 */
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Exceptions;
using BellaTo.Utils.Validations.Rules;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.Resident.ViewModels.Base
{
    public abstract class FillCreditCardDateBaseViewModel : ViewModelBase
    {
        /// <summary>
        /// Held for subclasses; this class does not call it itself.
        /// </summary>
        protected readonly IPaymentInteractor _paymentInteractor;

        private ValidatableObject<string> _cardNumber = new ValidatableObject<string>();
        private ValidatableObject<string> _expireDate = new ValidatableObject<string>();
        private ValidatableObject<string> _CVV = new ValidatableObject<string>();

        protected FillCreditCardDateBaseViewModel(INavigationService navigationService, IPaymentInteractor paymentInteractor, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            _paymentInteractor = paymentInteractor;

            AddValidations();
        }

        public ICommand ConfirmCommand
        {
            // Each read builds a new DelegateCommand; no command state is kept between reads.
            get { return new DelegateCommand(async () => { await OnConfirm(); }); }
        }

        #region CardNumber

        public ValidatableObject<string> CardNumber
        {
            get { return _cardNumber; }
            set { SetProperty(ref _cardNumber, value); }
        }

        public ICommand ValidateCardNumberCommand
        {
            get { return new DelegateCommand(() => ValidateCardNumber()); }
        }

        /// <summary>
        /// With setErrors false, as the command calls it, only the result is returned; Validate
        /// passes true so the field's error messages are filled in.
        /// </summary>
        bool ValidateCardNumber(bool setErrors = false)
        {
            return _cardNumber.Validate(setErrors);
        }

        #endregion

        #region ExpireDate

        public ValidatableObject<string> ExpireDate
        {
            get { return _expireDate; }
            set { SetProperty(ref _expireDate, value); }
        }

        public ICommand ValidateExpireDateCommand
        {
            get { return new DelegateCommand(() => ValidateExpireDate()); }
        }

        bool ValidateExpireDate(bool setErrors = false)
        {
            return _expireDate.Validate(setErrors);
        }

        #endregion

        #region Cvv

        public ValidatableObject<string> CVV
        {
            get { return _CVV; }
            set { SetProperty(ref _CVV, value); }
        }

        public ICommand ValidateCVVCommand
        {
            get { return new DelegateCommand(() => ValidateCVV()); }
        }

        bool ValidateCVV(bool setErrors = false)
        {
            return _CVV.Validate(setErrors);
        }

        #endregion

        protected abstract Task OnConfirm();

        /// <summary>
        /// Called from the constructor, so an override runs before the derived constructor's body;
        /// it may only touch fields set by initializers or by this base.
        /// </summary>
        protected virtual void AddValidations()
        {
            _cardNumber.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Card Number is required." });
            _expireDate.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Expire Date is required." });
            _expireDate.Validations.Add(new ExpireDateRule());
            _CVV.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "CVC is required." });
            _CVV.Validations.Add(new CvvRule());
        }

        protected virtual bool Validate()
        {
            // All three are evaluated into locals before they are combined, so every field gets
            // its errors set even when an earlier one fails; e.g. an empty card number still lets
            // expiry and CVV show their own messages.
            var isValidNumber = ValidateCardNumber(true);
            var isValidExpireDate = ValidateExpireDate(true);
            var isValidCVV = ValidateCVV(true);

            return isValidNumber && isValidExpireDate && isValidCVV;
        }
    }
}
