/*
 * Holds an editable personal-info form made of six validated text fields, a gender and a profile
 * photo. The constructor attaches rules through AddValidations, and OnNavigatedTo fills the fields
 * from the "profile" navigation parameter. Validate is protected for subclasses; it checks every
 * field and sets the gender and image error texts.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;

namespace BellaTo.ViewModels.Account
{
    public abstract class EditPessonalInfoPageBaseViewModel : EditAccountBaseViewModel
    {
        protected readonly IAccountInteractor _accountInteractor;

        private string _imagePath;

        private ValidatableObject<string> _firstName = new ValidatableObject<string>();
        private ValidatableObject<string> _lastName = new ValidatableObject<string>();
        private ValidatableObject<string> _email = new ValidatableObject<string>();
        private ValidatableObject<string> _phoneNumber = new ValidatableObject<string>();
        private ValidatableObject<string> _birthday = new ValidatableObject<string>();
        private ValidatableObject<string> _work = new ValidatableObject<string>();

        private Gender _gender;
        private MediaFile _profilePhotoFile;
        /// <summary>
        /// Both error texts use a single space to mean no error, as set in OnNavigatedTo and
        /// Validate.
        /// </summary>
        private string _imageErrorText;
        private string _genderErrorText;

        protected EditPessonalInfoPageBaseViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            IAccountInteractor accountInteractor) : base(navigationService, userDialogs)
        {
            _accountInteractor = accountInteractor;

            // AddValidations is virtual, so an override in a derived class runs here, before that
            // class's constructor body, and cannot rely on fields that body sets.
            AddValidations();
        }

        #region -- Public properties --

        public string ImagePath
        {
            get => _imagePath;
            set
            {
                SetProperty(ref _imagePath, value);
            }
        }

        public Gender Gender
        {
            get => _gender;
            set
            {
                SetProperty(ref _gender, value);
            }
        }

        public MediaFile ProfilePhotoFile
        {
            get => _profilePhotoFile;
            set
            {
                SetProperty(ref _profilePhotoFile, value);
            }
        }

        public string ImageErrorText
        {
            get => _imageErrorText;
            set
            {
                SetProperty(ref _imageErrorText, value);
            }
        }

        public string GenderErrorText
        {
            get => _genderErrorText;
            set
            {
                SetProperty(ref _genderErrorText, value);
            }
        }

        #region Validatable

        /// <summary>
        /// The rules live on each ValidatableObject instance, so assigning a new one through these
        /// setters drops the rules added in AddValidations.
        /// </summary>
        public ValidatableObject<string> FirstName
        {
            get => _firstName;
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        /// <summary>
        /// Each read builds a new command whose validation runs without setErrors, so IsValid
        /// updates but Errors is only cleared.
        /// </summary>
        public ICommand ValidateFirstNameCommand => new DelegateCommand(() => ValidateFirstName());

        private bool ValidateFirstName(bool setErrors = false)
        {
            return _firstName.Validate(setErrors);
        }

        public ValidatableObject<string> LastName
        {
            get => _lastName;
            set
            {
                SetProperty(ref _lastName, value);
            }
        }

        public ICommand ValidateLastNameCommand => new DelegateCommand(() => ValidateLastName());

        private bool ValidateLastName(bool setErrors = false)
        {
            return _lastName.Validate(setErrors);
        }

        public ValidatableObject<string> Email
        {
            get => _email;
            set
            {
                SetProperty(ref _email, value);
            }
        }

        public ICommand ValidateEmailCommand => new DelegateCommand(() => ValidateEmail());

        private bool ValidateEmail(bool setErrors = false)
        {
            return _email.Validate(setErrors);
        }

        public ValidatableObject<string> PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                SetProperty(ref _phoneNumber, value);
            }
        }

        public ICommand ValidatePhoneNumberCommand => new DelegateCommand(() => ValidatePhoneNumber());

        private bool ValidatePhoneNumber(bool setErrors = false)
        {
            return _phoneNumber.Validate(setErrors);
        }

        public ValidatableObject<string> Birthday
        {
            get => _birthday;
            set
            {
                SetProperty(ref _birthday, value);
            }
        }

        public ICommand ValidateBirthdayCommand => new DelegateCommand(() => ValidateBirthday());

        private bool ValidateBirthday(bool setErrors = false)
        {
            return _birthday.Validate(setErrors);
        }

        public ValidatableObject<string> Work
        {
            get => _work;
            set
            {
                SetProperty(ref _work, value);
            }
        }

        public ICommand ValidateWorkCommand => new DelegateCommand(() => ValidateWork());

        private bool ValidateWork(bool setErrors = false)
        {
            return _work.Validate(setErrors);
        }

        #endregion

        #endregion

        #region -- Overrides --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The cast throws if the entry holds something other than a Profile. When Profile is
            // null, the fields keep their current values.
            Profile = (Domain.Profile)parameters["profile"];

            if (Profile != null)
            {
                FirstName.Value = Profile.FirstName;
                LastName.Value = Profile.LastName;
                Email.Value = Profile.Email;
                PhoneNumber.Value = Profile.PhoneNumber;
                // A null Birthday becomes a null string, which BirthdayRule accepts. A formatted
                // birthday passes only if it parses under en-US and reaches 10 characters.
                Birthday.Value = Profile.Birthday?.ToString(Constants.DateDisplayFormatString);
                Work.Value = Profile.WorkPlace;
                ImagePath = Profile.ImagePath;
            }

            // Both error texts are reset each time the page is navigated to.
            ImageErrorText = " ";
            GenderErrorText = " ";
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// First and last names use NameRule with their own messages, email uses
        /// RequestedEmailRule, and birthday uses BirthdayRule. The phone number must be non-blank
        /// and pass PhoneNumberRule. Work gets no rule, so ValidateWork passes unless an override
        /// adds one.
        /// </summary>
        protected	virtual void AddValidations()
        {
            _firstName.Validations.Add(new NameRule
            {
                ValidationMessage = Constants.OnFirstNameErrorMessage
            });

            _lastName.Validations.Add(new NameRule
            {
                ValidationMessage = Constants.OnLastNameErrorMessage
            });

            _email.Validations.Add(new RequestedEmailRule
            {
                ValidationMessage = Constants.OnEmailErrorMessage
            });

            // Every rule in the list runs, so a blank phone fails the required rule and is still
            // passed to PhoneNumberRule as well.
            _phoneNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Phone number is required."
            });
            _phoneNumber.Validations.Add(new PhoneNumberRule());

            _birthday.Validations.Add(new BirthdayRule());
        }

        /// <summary>
        /// Every field is validated into its own variable first, so all fields show their errors
        /// even when an earlier one fails; the results are then combined.
        /// </summary>
        protected virtual bool Validate()
        {
            var isValidFirstName = ValidateFirstName(true);
            var isValidLastName = ValidateLastName(true);
            var isValidEmail = ValidateEmail(true);
            var isValidWork = ValidateWork(true);
            var isValidPhoneNumber = ValidatePhoneNumber(true);
            var isValidBirthday = ValidateBirthday(true);
            // Gender.None counts as not chosen and sets the gender-required text.
            var isValidGender = Gender != Gender.None;
            GenderErrorText = isValidGender ? " " : Constants.GenderRequiredErrorMessage;

            // The image is valid when ImagePath already holds a path, or otherwise when a new
            // photo file has been picked. With both null, the image-required text is shown and the
            // result is false.
            var isValidImage = true;

            if (ImagePath == null)
            {
                isValidImage = ProfilePhotoFile != null;
            }

            ImageErrorText = isValidImage ? " " : Constants.ImageRequiredErrorMessage;

            return isValidFirstName
                && isValidLastName
                && isValidEmail
                && isValidWork
                && isValidPhoneNumber
                && isValidBirthday
                && isValidGender
                && isValidImage;
        }
        #endregion
    }
}
