/*
 * Runs the first sign-up step for residents. It checks name, email, password and a required
 * profile photo, copies them into the auth interactor's shared ResidentRegisterModel, then asks
 * the server whether the email is already taken before moving to step two. The register model
 * lives on the interactor, so it carries data from one step to the next. It is cleared when the
 * page is reached from the welcome page and when the user backs out of this page.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Navigation;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.ViewModels.SignUp;
using BellaTo.Resident.Utils;
using BellaTo.Utils;

namespace BellaTo.Resident.ViewModels.SignUp
{
    public class StepOnePageViewModel : StepOneBasePageViewModel
    {
        private readonly IAuthInteractor _authInteractor;

        public override bool CanEditMainInfo { get; set; } = true;

        public StepOnePageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IAuthInteractor authInteractor) : 
            base(navigationService, userDialogs)
        {
            _authInteractor = authInteractor;
            CanPressContinueButton = true;
        }

        /// <summary>
        /// The resident flow has two steps: this one and the step-two page that OnContinue opens.
        /// </summary>
        public override int TotalStepsCount=> 2;
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressContinueButton = true;
            // WelcomePageViewModel passes this key on sign-up, and any non-null value starts a
            // fresh registration by clearing earlier input.
            if (parameters["isFromWelcomPage"] != null)
            {
                _authInteractor.ResidentRegisterModel.Clear();
            }
            // Commercial buildings present this step as account verification rather than
            // sign-up.
            if (Config.BuildingType == BellaTo.Utils.Enums.BuildingTypeEnum.Commercial)
            {
                Title = "Info Needed to Verify Account";
            }
            else
            {
                Title = "Sign Up";
            }
        }

        protected override async Task OnContinue()
        {
            try
            {
                if (!Validate())
                {
                    CanPressContinueButton = true;
                    return;
                }

                // The model is filled before the email check, so these values stay set even when
                // the email turns out to be taken.
                _authInteractor.ResidentRegisterModel.FirstName = FirstName.Value;
                _authInteractor.ResidentRegisterModel.LastName = LastName.Value;
                _authInteractor.ResidentRegisterModel.Email = Email.Value;
                _authInteractor.ResidentRegisterModel.Password = Password.Value;
                _authInteractor.ProfilePhotoFile = ProfilePhotoFile;

                _userDialogs.ShowLoading();

                var emailExistResponse = await _authInteractor.EmailExist(Email.Value);

                _userDialogs.HideLoading();

                if (emailExistResponse.IsSuccessful)
                {
                    if (!emailExistResponse.Data)
                    {
                        await NavigationFlow.NavigateToSignUpStepTwoPage(NavigationService);
                    }
                    else
                    {
                        await _userDialogs.AlertAsync(Constants.EmailAlreadyTakenErrorMessage);
                    }
                }
                else
                {
                    _userDialogs.Toast(GetErrorText(emailExistResponse.ErrorMessage), System.TimeSpan.FromSeconds(Constants.ToastExistTime));
                }

            }
            catch (System.Exception ex)
            {
                _userDialogs.Toast(ex.Message, System.TimeSpan.FromSeconds(Constants.ToastExistTime));

            }
            finally
            {
                // HideLoading runs again here so that the overlay is also dismissed when
                // EmailExist throws.
                _userDialogs.HideLoading();
            }

        }
        protected override bool Validate()
        {
            // Both checks are stored in locals before they are combined, so the base error texts
            // and the image error text are all refreshed in one pass.
            bool isBaseValidate = base.Validate();
            bool isImageValidated = ProfilePhotoFile != null;
            // When a photo is chosen, a single blank space replaces the image error text.
            ImageErrorText = isImageValidated ? " " : Constants.ImageRequiredErrorMessage;

            return isBaseValidate &  isImageValidated;
        }
        protected override async Task OnBackButtonPressed()
        {
            _authInteractor.ResidentRegisterModel.Clear();
            await NavigationService.GoBackAsync();
        }
    }
}
