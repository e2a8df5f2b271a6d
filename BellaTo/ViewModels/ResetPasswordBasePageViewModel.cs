/*
 * Base view model for the reset-password screen. Email is a ValidatableObject, and the constructor
 * attaches two rules to it in order: required, then email format. ValidateEmail runs those rules,
 * and the send action itself is abstract. CanPressSendButton is set true each time the page is
 * navigated to.
 */
using Acr.UserDialogs;
using BellaTo.Controls;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.ViewModels
{
    public abstract class ResetPasswordBasePageViewModel : ViewModelBase
    {
        bool _canPressButton;

        /// <summary>
        /// Created inline so the constructor's AddValidations can add rules to it. The rules belong
        /// to this instance, so an object assigned through the Email setter carries none of the
        /// rules added here.
        /// </summary>
        ValidatableObject<string> _email = new ValidatableObject<string>();

        protected readonly IAuthInteractor _authInteractor;
        protected readonly IPopupNavigation _popupNavigation;

        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        /// <summary>
        /// The command runs validation with the default setErrors value and discards the result.
        /// </summary>
        public ICommand ValidateEmailCommand => new DelegateCommand(() => ValidateEmail());
        public ICommand ResetPasswordCommand => new DelegateCommand(async () => await OnResetPassword());

        protected abstract Task OnResetPassword();

        protected ResetPasswordBasePageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IAuthInteractor authInteractor,
            IPopupNavigation popupNavigation)
            : base(navigationService, userDialogs)
        {
            _authInteractor = authInteractor;
            _popupNavigation = popupNavigation;

            AddValidations();
        }

        public bool CanPressSendButton
        {
            get => _canPressButton;
            set => SetProperty(ref _canPressButton, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressSendButton = true;
        }

        private void AddValidations()
        {
            // The rules are added in order: presence is checked first, then format, each with its
            // own message.
            _email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Email is required." });
            _email.Validations.Add(new RequestedEmailRule { ValidationMessage = "Email is incorrect." });
        }

        /// <summary>
        /// Passes setErrors straight through and returns the ValidatableObject's verdict.
        /// </summary>
        protected bool ValidateEmail(bool setErrors = false)
        {
            return _email.Validate(setErrors);
        }
    }
}
