/*
 * Multifamily-resident edit-profile screen. Besides the base personal fields it edits the
 * apartment, the move-in date, the lease expiry and the reason the building was chosen, each a
 * ValidatableObject with its own validate command. OnNavigatedTo copies the passed Profile into
 * every field and formats dates with DateDisplayFormatString. OnUpdateProfile validates all
 * fields, builds a Profile that includes the four extra values, sends it only when it differs from
 * the original, uploads any chosen photo, and then goes back or shows a toast according to the
 * final response.
 */
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using BellaTo.ViewModels.Account;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.Resident.ViewModels.Multifamily
{
    public class EditProfilePageViewModel : EditPessonalInfoPageBaseViewModel
    {
        /// <summary>
        /// These are created by initializers, so they exist before AddValidations registers their
        /// rules.
        /// </summary>
        private ValidatableObject<string> _buildingChooseReason = new ValidatableObject<string>();
        private ValidatableObject<string> _movedIn = new ValidatableObject<string>();
        private ValidatableObject<string> _leaseExpires = new ValidatableObject<string>();
        private ValidatableObject<string> _apt = new ValidatableObject<string>();

        public EditProfilePageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IAccountInteractor accountInteractor) : base(navigationService, userDialogs, accountInteractor)
        {
            Title = "Edit Profile";
        }

        public ValidatableObject<string> BuildingChooseReason
        {
            get => _buildingChooseReason;
            set => SetProperty(ref _buildingChooseReason, value);
        }

        /// <summary>
        /// Each read of a validate command builds a new DelegateCommand that checks its field
        /// without setting errors.
        /// </summary>
        public ICommand ValidateBuildingChooseReasonCommand => new DelegateCommand(() => ValidateBuildingChooseReason());

        /// <summary>
        /// With setErrors false only the result is returned; Validate passes true so the messages
        /// are filled in.
        /// </summary>
        bool ValidateBuildingChooseReason(bool setErrors = false)
        {
            return _buildingChooseReason.Validate(setErrors);
        }


        public ValidatableObject<string> MovedIn
        {
            get => _movedIn;
            set => SetProperty(ref _movedIn, value);
        }

        public ICommand ValidateMovedInCommand => new DelegateCommand(() => ValidateMovedIn());

        bool ValidateMovedIn(bool setErrors = false)
        {
            return _movedIn.Validate(setErrors);
        }


        public ValidatableObject<string> LeaseExpires
        {
            get => _leaseExpires;
            set => SetProperty(ref _leaseExpires, value);
        }

        public ICommand ValidateLeaseExpiresCommand => new DelegateCommand(() => ValidateLeaseExpires());

        bool ValidateLeaseExpires(bool setErrors = false)
        {
            return _leaseExpires.Validate(setErrors);
        }


        public ValidatableObject<string> Apt
        {
            get => _apt;
            set => SetProperty(ref _apt, value);
        }

        public ICommand ValidateAptCommand => new DelegateCommand(() => ValidateApt());

        bool ValidateApt(bool setErrors = false)
        {
            return _apt.Validate(setErrors);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A missing or non-Profile parameter gives null, and then no field is filled.
            Profile = parameters["profile"] as Profile;

            if (Profile != null)
            {
                Gender = Profile.Gender == BellaTo.Utils.Enums.Gender.None
                    ? BellaTo.Utils.Enums.Gender.None
                    : Profile.Gender;

                // Null-conditional access gives a null Apt when the profile has no HomeAddress.
                Apt.Value = Profile?.HomeAddress?.Apartment;
                // Dates are shown in DateDisplayFormatString, and saving parses them back as US
                // dates, so the two formats must stay compatible.
                MovedIn.Value = Profile.MovedIn?.ToString(Constants.DateDisplayFormatString);
                LeaseExpires.Value = Profile.LeaseExpires?.ToString(Constants.DateDisplayFormatString);

                BuildingChooseReason.Value = Profile.BuildingChooseReason;
                FirstName.Value = Profile.FirstName;
                LastName.Value = Profile.LastName;
                Email.Value = Profile.Email;
                PhoneNumber.Value = Profile.PhoneNumber;

                Birthday.Value = Profile.Birthday?.ToString(Constants.DateDisplayFormatString);
                Work.Value = Profile.WorkPlace;
                ImagePath = Profile.ImagePath;
            }

            // Both error texts get a single space, whether or not a profile arrived.
            ImageErrorText = " ";
            GenderErrorText = " ";
        }

        protected override async Task OnUpdateProfile()
        {
            try
            {
                // Validation must pass first: it is what ensures MovedIn and LeaseExpires are
                // non-empty and pass DateFormatRule, which the DateTimeOffset.Parse calls below
                // rely on.
                if (!Validate())
                {
                    return;
                }

                DateTime? birthdayDT;

                if (!string.IsNullOrEmpty(Birthday.Value))
                {
                    // Read as a US date (MM/DD/YYYY), the format BirthdayRule accepts.
                    birthdayDT = DateTime.Parse(Birthday.Value, Constants.DateCulture);
                }
                else
                {
                    birthdayDT = null;
                }

                // Unlike Birthday, MovedIn and LeaseExpires are parsed without an empty check, so
                // a value the parser rejects throws and ends in the general catch as an alert.
                var editedProfile = new Profile(Email.Value, FirstName.Value, LastName.Value, PhoneNumber.Value,
                    birthdayDT, Work.Value, Gender, BuildingChooseReason.Value, DateTimeOffset.Parse(MovedIn.Value, Constants.DateCulture), DateTimeOffset.Parse(LeaseExpires.Value, Constants.DateCulture), Apt.Value);

                _userDialogs.ShowLoading();

                // A failed starting response; it is kept when nothing differs and no photo is
                // chosen.
                var response = new Response<bool>(false, "Nothing to update");

                if (!Profile.Equals(editedProfile))
                {
                    // Only a changed profile is sent, and UpdateProfile's response replaces the
                    // starting one.
                    response = await _accountInteractor.UpdateProfile(editedProfile);
                }

                // A new photo is uploaded after the profile update, when that update succeeded or
                // was not needed, and its result then decides; a failed profile update is kept
                // and shown.
                if (ProfilePhotoFile != null && (response.Data || Profile.Equals(editedProfile)))
                {
                    // The photo stream is disposed when the upload returns.
                    using (Stream stream = ProfilePhotoFile?.GetStream())
                    {
                        response = await _accountInteractor.UpdateProfilePhoto(stream);
                    }
                }
                _userDialogs.HideLoading();

                // Going back needs a successful final response or the NoChangesError message; any
                // other error text is shown as a toast for ToastExistTime seconds.
                if (response.Data || response.ErrorMessage == Constants.NoChangesError)
                {
                    await NavigationFlowBase.Back(NavigationService);
                }
                else
                {
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
            }
            catch (BellaToException ex)
            {
                await HandleExceptions(ex);
            }
            catch (Exception ex)
            {
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
            finally
            {
                // This runs on every path, so the indicator is hidden after exceptions as well.
                _userDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Every check runs into its own local before they are combined, so all invalid fields show
        /// errors at once; e.g. a blank Apt and a bad LeaseExpires are both flagged in one tap.
        /// </summary>
        protected override bool Validate()
        {
            var isValidBase = base.Validate();
            var isValidApt = ValidateApt(true);
            var isValidMovedIn = ValidateMovedIn(true);
            var isValidLeaseExpires = ValidateLeaseExpires(true);
            var isValidBuildingChoose = ValidateBuildingChooseReason(true);

            return isValidBase && isValidApt && isValidMovedIn && isValidLeaseExpires && isValidBuildingChoose;
        }

        /// <summary>
        /// Base rules are registered first, then the rules for the four extra fields.
        /// </summary>
        protected override void AddValidations()
        {
            base.AddValidations();
            if(_apt != null)
            {
                _apt.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Apartment is required." });
            }
            _movedIn.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.OnDateFieldErrorMessage });
            _movedIn.Validations.Add(new DateFormatRule());
            // The lambda reads Birthday.Value when the rule runs, so the current birthday is used
            // rather than the one present at registration.
            _movedIn.Validations.Add(new MovedInRule(() => Birthday.Value));
            _leaseExpires.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.OnDateFieldErrorMessage });
            _leaseExpires.Validations.Add(new DateFormatRule());
            _leaseExpires.Validations.Add(new LeaseRule());
            _buildingChooseReason.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.OnWhatMadeYouChooseThisBuildingErrorMessage });
        }

        /// <summary>
        /// Resident-app route to the login page, reached by absolute navigation.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
