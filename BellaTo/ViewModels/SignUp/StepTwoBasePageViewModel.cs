/*
 * Holds and validates the second sign-up step: work, phone number, birthday and gender, with a
 * profile photo and a terms flag kept for subclasses. Field rules are attached through the
 * overridable AddValidations, which the constructor calls. Per-field commands check one field as
 * it is edited. Validate checks them all with errors set, plus gender, which is checked by
 * comparison with Gender.None rather than a ValidatableObject. The terms and privacy commands open
 * fixed URLs, and OnSignUp is left to subclasses.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Enums;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace BellaTo.ViewModels.SignUp
{
    public abstract class StepTwoBasePageViewModel : ViewModelBase
    {
        protected readonly IAuthInteractor _authInteractor;

        private ValidatableObject<string> _work = new ValidatableObject<string>();
        private ValidatableObject<string> _phoneNumber = new ValidatableObject<string>();
        private ValidatableObject<string> _birthday = new ValidatableObject<string>();
        /// <summary>
        /// Protected, so subclasses can assign it directly; that skips the Gender setter and leaves
        /// GenderErrorText unchanged.
        /// </summary>
        protected Gender _gender;
        private MediaFile _profilePhotoFile;
        private bool _canPressButton;
        private bool _showTerms;
        private string _genderErrorText;

        protected StepTwoBasePageViewModel(INavigationService navigationService, IAuthInteractor authInteractor, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            _authInteractor = authInteractor;
            // AddValidations is virtual and called from this constructor, so an override runs
            // before the derived constructor's own body.
            AddValidations();
        }

        #region -- Public properties --

        public ICommand SignUpCommand => new DelegateCommand(async () => await OnSignUp());

        public ICommand TermsOrServiceCommand => new DelegateCommand(OnTermsOrService);

        public ICommand PrivacyPoliceCommand => new DelegateCommand( OnPrivacyPolice);

        public Gender Gender
        {
            get => _gender;
            set
            {
                // Choosing a gender sets its error text to empty. OnNavigatedTo and a passing
                // Validate use a single space instead.
                GenderErrorText = string.Empty;
                SetProperty(ref _gender, value);
            }
        }

        public MediaFile ProfilePhotoFile
        {
            get => _profilePhotoFile;
            set => SetProperty(ref _profilePhotoFile, value);
        }

        public ValidatableObject<string> Work
        {
            get => _work;
            set => SetProperty(ref _work, value);
        }

        /// <summary>
        /// AddValidations here attaches no rule to _work; any rule for it comes from an override.
        /// </summary>
        private bool ValidateWork(bool setErrors = false) => _work.Validate(setErrors);

        public ICommand ValidateWorkCommand => new DelegateCommand(() => ValidateWork());

        public ValidatableObject<string> PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        private bool ValidatePhoneNumber(bool setErrors = false) => _phoneNumber.Validate(setErrors);

        public ICommand ValidatePhoneNumberCommand => new DelegateCommand(() => ValidatePhoneNumber());

        public ValidatableObject<string> Birthday
        {
            get => _birthday;
            set => SetProperty(ref _birthday, value);
        }

        private bool ValidateBirthday(bool setErrors = false) => _birthday.Validate(setErrors);

        public ICommand ValidateBirthdayCommand => new DelegateCommand(() => ValidateBirthday());

        public bool CanPressSignUpButton
        {
            get => _canPressButton;
            set => SetProperty(ref _canPressButton, value);
        }

        public bool ShowTerms
        {
            get => _showTerms;
            set => SetProperty(ref _showTerms, value);
        }

        public string GenderErrorText
        {
            get => _genderErrorText;
            set => SetProperty(ref _genderErrorText, value);
        }


        public abstract int TotalStepsCount { get; }

        public abstract SignUpButtonAction ButtonAction { get; }

        #endregion

        #region -- Overridien Methods --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Re-enables sign-up and resets the gender error every time the page is shown.
            CanPressSignUpButton = true;
            GenderErrorText = " ";
        }

        private void OnTermsOrService()
        {
            // Device.OpenUri hands the address to the platform. new Uri throws if the constant is
            // not a valid absolute URI.
            Device.OpenUri(new Uri(Utils.Constants.FlamingoTermsURL));
        }

        private void OnPrivacyPolice()
        {
            Device.OpenUri(new Uri(Utils.Constants.FlamingoPrivacyURL));
        }

        #endregion

        #region -- private helpers --

        /// <summary>
        /// Every check runs before the results are combined, so all field errors appear together.
        /// Gender.None counts as no gender chosen and sets the required message.
        /// </summary>
        protected virtual bool Validate()
        {
            var isWorkValid = ValidateWork(true);
            var isPhoneNumberValid = ValidatePhoneNumber(true);
            var isBirthdayValid = ValidateBirthday(true);
            var isGenderValid = Gender != Gender.None;
            GenderErrorText = isGenderValid
                ? " "
                : Utils.Constants.GenderRequiredErrorMessage;

            return isWorkValid
                   && isPhoneNumberValid
                   && isBirthdayValid
                   && isGenderValid;
        }

        protected virtual void AddValidations()
        {
            // The phone number is checked by a required rule and then PhoneNumberRule. The
            // birthday gets only BirthdayRule.
            _phoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Phone number is required."
            });
            _phoneNumber.Validations.Add(new PhoneNumberRule());

            _birthday.Validations.Add(new BirthdayRule());
        }

        /// <summary>
        /// Subclasses perform the actual sign-up, usually after Validate, and can use ButtonAction
        /// to decide what the button does.
        /// </summary>
        protected abstract Task OnSignUp();
        
        #endregion
    }
}
