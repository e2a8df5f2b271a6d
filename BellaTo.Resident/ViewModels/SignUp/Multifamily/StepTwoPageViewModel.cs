/*
 * The second and last sign-up step for a multifamily resident. Besides birthday, phone, work
 * place, gender and photo, it collects the apartment, the move-in date, the lease expiry and the
 * reason for choosing the building. Each extra field is a ValidatableObject<string> with its own
 * validate command, and AddValidations registers its rules. Values are loaded from and saved to
 * the auth interactor's shared ResidentRegisterModel in OnNavigatedTo and OnNavigatedFrom.
 * OnSignUp runs Validate over the base and extra fields, copies everything into the model with
 * strict date parsing, registers with the photo stream, and on success goes to email confirmation
 * and clears the model.
 */
using System;
using System.Globalization;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels.SignUp;
using Prism.Navigation;
using BellaTo.Validations;
using System.Windows.Input;
using Prism.Commands;
using BellaTo.Validations.Rules;
using BellaTo.Resident.Utils;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace BellaTo.Resident.ViewModels.SignUp.Multifamily
{
    public class StepTwoPageViewModel : StepTwoBasePageViewModel
    {
        #region -- Private helpers --
        /// <summary>
        /// Field initializers run before the base constructor, so these objects already exist
        /// whenever AddValidations attaches rules to them. An object later assigned through a
        /// property setter would not carry those rules.
        /// </summary>
        private ValidatableObject<string> _buildingChooseReason = new ValidatableObject<string>();
        private ValidatableObject<string> _movedIn = new ValidatableObject<string>();
        private ValidatableObject<string> _leaseExpires = new ValidatableObject<string>();
        private ValidatableObject<string> _apt = new ValidatableObject<string>();
        #endregion
        #region -- Public properties --

        public StepTwoPageViewModel(INavigationService navigationService, IAuthInteractor authInteractor, IUserDialogs userDialogs) 
            : base(navigationService, authInteractor, userDialogs)
        {
            ShowTerms = true;
        }

        public ValidatableObject<string> BuildingChooseReason
        {
            get => _buildingChooseReason;
            set => SetProperty(ref _buildingChooseReason, value);
        }

        /// <summary>
        /// The command validates with setErrors false; Validate below calls the same helper with
        /// true.
        /// </summary>
        public ICommand ValidateBuildingChooseReasonCommand => new DelegateCommand(() => ValidateBuildingChooseReason());

        private bool ValidateBuildingChooseReason(bool setErrors = false)
        {
            return _buildingChooseReason.Validate(setErrors);
        }

        public ValidatableObject<string> MovedIn
        {
            get => _movedIn;
            set => SetProperty(ref _movedIn, value);
        }

        public ICommand ValidateMovedInCommand => new DelegateCommand(() => ValidateMovedIn());

        /// <summary>
        /// Returns the result of the field's own Validate; the Validate override below calls it
        /// with setErrors true.
        /// </summary>
        private bool ValidateMovedIn(bool setErrors = false)
        {
            return _movedIn.Validate(setErrors);
        }

        public ValidatableObject<string> LeaseExpires
        {
            get => _leaseExpires;
            set => SetProperty(ref _leaseExpires, value);
        }

        public ICommand ValidateLeaseExpiresCommand => new DelegateCommand(() => ValidateLeaseExpires());

        private bool ValidateLeaseExpires(bool setErrors = false)
        {
            return _leaseExpires.Validate(setErrors);
        }

        public ValidatableObject<string> Apt
        {
            get => _apt;
            set => SetProperty(ref _apt, value);
        }

        public ICommand ValidateAptCommand => new DelegateCommand(() => ValidateApt());

        private bool ValidateApt(bool setErrors = false)
        {
            return _apt.Validate(setErrors);
        }

        public override int TotalStepsCount => 2;

        public override SignUpButtonAction ButtonAction => SignUpButtonAction.SignUp;
        #endregion
        #region -- Overrided methods --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            Birthday.Value = _authInteractor.ResidentRegisterModel.Birthday?.Date.ToString(Constants.DateDisplayFormatString); ;
            PhoneNumber.Value = _authInteractor.ResidentRegisterModel.PhoneNumber;
            Work.Value = _authInteractor.ResidentRegisterModel.WorkPlace;
            // A stored Gender.None is shown as Male, the same as on the commercial step.
            Gender = _authInteractor.ResidentRegisterModel.Gender == Gender.None ? Gender.Male : _authInteractor.ResidentRegisterModel.Gender;
            ProfilePhotoFile = _authInteractor.ProfilePhotoFile;
            Apt.Value = _authInteractor.ResidentRegisterModel.Apt;
            BuildingChooseReason.Value = _authInteractor.ResidentRegisterModel.BuildingChooseReason;
            // LeaseExpires and MovedIn are nullable dates in the model, shown as display-format
            // text, or null when they are unset.
            LeaseExpires.Value = _authInteractor.ResidentRegisterModel.LeaseExpires?.Date.ToString(Constants.DateDisplayFormatString);
            MovedIn.Value = _authInteractor.ResidentRegisterModel.MovedIn?.Date.ToString(Constants.DateDisplayFormatString);
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // One parsedDate is shared by all three TryParse calls; each assignment reads it only
            // right after its own call succeeds, so no stale date leaks into another field.
            DateTime parsedDate = new DateTime();
            // Dates are read as US dates (MM/DD/YYYY), the format the rules check; text that does
            // not parse is dropped as null.
            _authInteractor.ResidentRegisterModel.Birthday =  DateTime.TryParse(Birthday.Value, Constants.DateCulture, DateTimeStyles.None, out parsedDate) ? parsedDate : (DateTimeOffset?)null ;
            _authInteractor.ResidentRegisterModel.PhoneNumber = PhoneNumber.Value;
            _authInteractor.ResidentRegisterModel.WorkPlace = Work.Value;
            _authInteractor.ResidentRegisterModel.Gender = Gender;
            _authInteractor.ResidentRegisterModel.MovedIn = DateTime.TryParse(MovedIn.Value, Constants.DateCulture, DateTimeStyles.None, out parsedDate) ? parsedDate : (DateTimeOffset?)null;
            _authInteractor.ResidentRegisterModel.LeaseExpires = DateTime.TryParse(LeaseExpires.Value, Constants.DateCulture, DateTimeStyles.None, out parsedDate) ? parsedDate : (DateTimeOffset?)null;
            _authInteractor.ResidentRegisterModel.BuildingChooseReason = BuildingChooseReason.Value;
            _authInteractor.ResidentRegisterModel.Apt = Apt.Value;
            // The photo is kept on the interactor as well, so it reappears if the user comes back
            // to this step.
            _authInteractor.ProfilePhotoFile = ProfilePhotoFile;
            CanPressSignUpButton = true;
        }

        protected override async Task OnSignUp()
        {
            try
            {
                if(!Validate())
                {
                    CanPressSignUpButton = true;
                    return;
                }

                // Birthday may be empty and then stays null. MovedIn and LeaseExpires are parsed
                // with no empty check, so an empty or malformed value throws and is alerted in the
                // catch below. Validate runs first and includes the required and DateFormatRule
                // checks on both fields.
                _authInteractor.ResidentRegisterModel.Birthday = !string.IsNullOrEmpty(Birthday.Value) ? DateTime.Parse(Birthday.Value, Constants.DateCulture) : (DateTime?)null;
                _authInteractor.ResidentRegisterModel.PhoneNumber = PhoneNumber.Value;
                _authInteractor.ResidentRegisterModel.WorkPlace = Work.Value;
                _authInteractor.ResidentRegisterModel.Gender = Gender;
                _authInteractor.ResidentRegisterModel.MovedIn = DateTime.Parse(MovedIn.Value, Constants.DateCulture);
                _authInteractor.ResidentRegisterModel.LeaseExpires = DateTime.Parse(LeaseExpires.Value, Constants.DateCulture);
                _authInteractor.ResidentRegisterModel.BuildingChooseReason = BuildingChooseReason.Value;
                _authInteractor.ResidentRegisterModel.Apt = Apt.Value;
                // A null stream is passed to RegisterResident when no photo is set; otherwise the
                // stream is disposed once the call returns.
                using (var stream = ProfilePhotoFile?.GetStream())
                {
                    _userDialogs.ShowLoading();

                    var response = await _authInteractor.RegisterResident(_authInteractor.ResidentRegisterModel, stream);
                    _userDialogs.HideLoading();

                    // On success the email is read into the parameters before Clear; on failure a
                    // toast shows the error and all fields stay filled.
                    if (response.Data)
                    {
                        NavigationParameters parameters = new NavigationParameters
                        {
                            { "email", _authInteractor.ResidentRegisterModel.Email},
                            { "isFromLogin", false}
                        };

                        // The email is read into the parameters before Clear so the confirmation
                        // page still receives it; Clear follows the navigation, so the fields and
                        // photo that OnNavigatedFrom writes back are cleared too.
                        await NavigationFlow.NavigateToEmailConfirmationPage(NavigationService, parameters);

                        _authInteractor.ResidentRegisterModel.Clear();
                        _authInteractor.ProfilePhotoFile = null;
                    }
                    else
                    {
                        _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
                    }
                }
            }
            catch (Exception ex)
            {
                CanPressSignUpButton = true;
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
            finally
            {
                CanPressSignUpButton = true;
                // This also hides the loading dialog if RegisterResident throws before its own
                // HideLoading call runs.
                _userDialogs.HideLoading();
            }
            
        }
        /// <summary>
        /// Every check runs into its own variable before the results are combined, so error
        /// messages appear on all invalid fields at once. For example, an empty Apt and a malformed
        /// LeaseExpires both show errors, whereas short-circuiting &amp;&amp; calls would stop at
        /// the first false.
        /// </summary>
        protected override bool Validate()
        {
            var firstStepValidation = base.Validate();

            var apt = ValidateApt(true);
            var movedIn = ValidateMovedIn(true);
            var leaseExpires = ValidateLeaseExpires(true);
            var buildingChooseReason = ValidateBuildingChooseReason(true);

            return firstStepValidation && apt && movedIn && leaseExpires && buildingChooseReason;
        }

        /// <summary>
        /// The base rules are added first, then the rules for each extra field. MovedInRule gets a
        /// function rather than the birthday text, so it reads Birthday.Value when the rule is
        /// checked, not when it is created, and a birthday edited later is still taken into
        /// account.
        /// </summary>
        protected override void AddValidations()
        {
            base.AddValidations();
            _apt.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Apartment is required." });
            _movedIn.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.OnDateFieldErrorMessage });
            _movedIn.Validations.Add(new DateFormatRule());
            _movedIn.Validations.Add(new MovedInRule(() => Birthday.Value));
            _leaseExpires.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Lease expires is required." });
            _leaseExpires.Validations.Add(new DateFormatRule());
            _leaseExpires.Validations.Add(new LeaseRule());
            _buildingChooseReason.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Constants.OnWhatMadeYouChooseThisBuildingErrorMessage });
        }
        #endregion
    }
}
