/*
 * Holds and validates the first sign-up step: first name, last name, email, password and its
 * confirmation, plus a profile photo. The constructor attaches rules to each ValidatableObject.
 * The per-field commands check one field as the user edits it, passing false for setErrors.
 * Validate checks every field with setErrors true, for a subclass's OnContinue to use before
 * moving on. The step count, whether main info can be edited and the continue action itself are
 * left to subclasses.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using BellaTo.Utils;

namespace BellaTo.ViewModels.SignUp
{
    public abstract class StepOneBasePageViewModel : ViewModelBase
    {
        private string _imageErrorText;
        private bool _canPressButton;

        private ValidatableObject<string> _firstName = new ValidatableObject<string>();
        private ValidatableObject<string> _lastName = new ValidatableObject<string>();
        private ValidatableObject<string> _email = new ValidatableObject<string>();
        private ValidatableObject<string> _password = new ValidatableObject<string>();
        private ValidatableObject<string> _confirmPassword = new ValidatableObject<string>();
        private MediaFile _profilePhotoFile;

        protected StepOneBasePageViewModel(INavigationService navigationService, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            // Rules are attached once per instance, to the field objects created with it. A field
            // object assigned later through a setter does not get them.
            AddValidations();
        }

        public ICommand ContinueCommand => new DelegateCommand(async () => await OnContinue());

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressContinueButton = true;
            // Each time the page is shown, the continue button is re-enabled and the image error
            // is reset to a single space.
            ImageErrorText = " ";
        }

        public string ImageErrorText
        {
            get => _imageErrorText;
            set => SetProperty(ref _imageErrorText, value);
        }

        public bool CanPressContinueButton
        {
            get => _canPressButton;
            set => SetProperty(ref _canPressButton, value);
        }

        public abstract int TotalStepsCount { get; }

        public abstract bool CanEditMainInfo { get; set; }

        public MediaFile ProfilePhotoFile
        {
            get => _profilePhotoFile;
            set
            {
                // Setting a photo clears any image error, even when the new value is null or the
                // same file.
                ImageErrorText = " ";
                SetProperty(ref _profilePhotoFile, value);
            }
        }

        #region -- Public properties --

        public ValidatableObject<string> FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        /// <summary>
        /// Passes the default false for setErrors and discards the result. Validate passes true.
        /// </summary>
        public ICommand ValidateFirstNameCommand => new DelegateCommand(() => ValidateFirstName());

        protected bool ValidateFirstName(bool setErrors = false) => _firstName.Validate(setErrors);

        public ValidatableObject<string> LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public ICommand ValidateLastNameCommand => new DelegateCommand(() => ValidateLastName());

        protected bool ValidateLastName(bool setErrors = false) => _lastName.Validate(setErrors);

        public ValidatableObject<string> Email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }

        public ICommand ValidateEmailCommand => new DelegateCommand(() => ValidateEmail());

        protected bool ValidateEmail(bool setErrors = false) => _email.Validate(setErrors);

        public ValidatableObject<string> Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public ICommand ValidatePasswordCommand => new DelegateCommand(() => ValidatePassword());

        protected bool ValidatePassword(bool setErrors = false) => _password.Validate(setErrors);

        public ValidatableObject<string> ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }

        public ICommand ValidateConfirmPasswordCommand => new DelegateCommand(() => ValidateConfirmPassword());

        protected bool ValidateConfirmPassword(bool setErrors = false) => _confirmPassword.Validate(setErrors);


        #endregion


        #region -- private helpers --

        /// <summary>
        /// All five checks run before the results are combined, so every field gets its errors at
        /// once. Chaining the calls directly with &amp;&amp; would stop at the first failing field.
        /// </summary>
        protected virtual bool Validate()
        {
            var isNameValid = ValidateFirstName(true);
            var isLastNameValid = ValidateLastName(true);
            var isEmailValid = ValidateEmail(true);
            var isPasswordValid = ValidatePassword(true);
            var isConfirmPasswordValid = ValidateConfirmPassword(true);
            return isNameValid
                   && isLastNameValid
                   && isEmailValid
                   && isPasswordValid
                   && isConfirmPasswordValid;
        }

        /// <summary>
        /// Called once from the constructor. Each field keeps its own message, taken from Constants
        /// or given inline.
        /// </summary>
        private void AddValidations()
        {
            _firstName.Validations.Add(new NameRule()
            {
                ValidationMessage = Utils.Constants.OnFirstNameErrorMessage
            });
            _lastName.Validations.Add(new NameRule()
            {
                ValidationMessage = Utils.Constants.OnLastNameErrorMessage
            });
            _email.Validations.Add(new RequestedEmailRule()
            {
                ValidationMessage = Utils.Constants.OnEmailErrorMessage
            });
            _password.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Password is required."
            });
            // The password gets two rules: the required check above and PasswordRule.
            _password.Validations.Add(new PasswordRule());

            _confirmPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Confirm password is required."
            });

            // The lambda reads Password.Value at validation time, so the confirmation is compared
            // with the current password, and with the new object if Password is reassigned.
            _confirmPassword.Validations.Add(new ConfirmPasswordRule(() => Password.Value));
        }

        /// <summary>
        /// Subclasses decide what continuing does, typically after calling Validate.
        /// </summary>
        protected abstract Task OnContinue();

        #endregion
    }
}
