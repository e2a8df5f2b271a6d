/*
 * The second and last sign-up step for a commercial resident, editing birthday, phone, work place,
 * gender and profile photo. These values live in the auth interactor's shared
 * ResidentRegisterModel and ProfilePhotoFile. OnNavigatedTo fills the fields from that model and
 * OnNavigatedFrom writes them back, so the values survive moving between the steps. OnSignUp
 * validates, copies the fields again, and registers the model together with the photo stream. On
 * success it moves to email confirmation and clears the shared model and photo.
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
using BellaTo.Resident.Utils;
using Acr.UserDialogs;
using System.Threading.Tasks;

namespace BellaTo.Resident.ViewModels.SignUp.Commercial
{
    public class StepTwoPageViewModel : StepTwoBasePageViewModel
    {
        public StepTwoPageViewModel(INavigationService navigationService, IAuthInteractor authInteractor, IUserDialogs userDialogs) 
            : base(navigationService, authInteractor, userDialogs)
        {
            ShowTerms = true;
            // CanPressSignUpButton is set back to true on every exit path of OnSignUp and again in
            // OnNavigatedFrom.
            CanPressSignUpButton = true;
        }

        /// <summary>
        /// Tells the base view model that there are two steps in total and that the button on this
        /// page is a SignUp action.
        /// </summary>
        public override int TotalStepsCount => 2;

        public override SignUpButtonAction ButtonAction => SignUpButtonAction.SignUp;

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // A stored birthday is shown as text in Constants.DateDisplayFormatString; a null
            // birthday leaves the field null.
            Birthday.Value = _authInteractor.ResidentRegisterModel.Birthday?.Date.ToString(Constants.DateDisplayFormatString);
            PhoneNumber.Value = _authInteractor.ResidentRegisterModel.PhoneNumber;
            Work.Value = _authInteractor.ResidentRegisterModel.WorkPlace;
            // A stored Gender.None is shown as Male, so the page never starts with None selected.
            Gender = _authInteractor.ResidentRegisterModel.Gender == Gender.None ? Gender.Male : _authInteractor.ResidentRegisterModel.Gender;
            ProfilePhotoFile = _authInteractor.ProfilePhotoFile;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            DateTime parsedDate = new DateTime();
            // TryParse with Constants.DateCulture turns the text back into a date, and text that
            // does not parse is stored as null so that leaving the page never throws. The DateTime
            // converts implicitly to the model's DateTimeOffset?.
            _authInteractor.ResidentRegisterModel.Birthday = DateTime.TryParse(Birthday.Value, Constants.DateCulture, DateTimeStyles.None, out parsedDate) ? parsedDate : (DateTimeOffset?)null;
            _authInteractor.ResidentRegisterModel.PhoneNumber = PhoneNumber.Value;
            _authInteractor.ResidentRegisterModel.WorkPlace = Work.Value;
            _authInteractor.ResidentRegisterModel.Gender = Gender;

            _authInteractor.ProfilePhotoFile = ProfilePhotoFile;
            CanPressSignUpButton = true;
        }

        protected override async Task OnSignUp()
        {
            try
            {
                if (!Validate())
                {
                    CanPressSignUpButton = true;
                    return;
                }

                // Unlike OnNavigatedFrom, this uses Parse, which throws on malformed text; the
                // catch below turns that into an alert. Empty text stores null.
                _authInteractor.ResidentRegisterModel.Birthday = !string.IsNullOrEmpty(Birthday.Value) ? DateTime.Parse(Birthday.Value, Constants.DateCulture) : (DateTime?)null;
                _authInteractor.ResidentRegisterModel.PhoneNumber = PhoneNumber.Value;
                _authInteractor.ResidentRegisterModel.WorkPlace = Work.Value;
                _authInteractor.ResidentRegisterModel.Gender = Gender;

                // With no photo the stream is null, which using accepts; when a photo exists, its
                // stream is disposed after RegisterResident returns.
                using (var stream = ProfilePhotoFile?.GetStream())
                {
                    _userDialogs.ShowLoading();

                    var response = await _authInteractor.RegisterResident(_authInteractor.ResidentRegisterModel, stream);
                    _userDialogs.HideLoading();

                    // response.Data is the success flag. When it is false, a toast shows the error
                    // for Constants.ToastExistTime seconds and the entered values stay in place
                    // for another try.
                    if (response.Data)
                    {
                        NavigationParameters parameters = new NavigationParameters
                        {
                            { "email", _authInteractor.ResidentRegisterModel.Email },
                            { "isFromLogin", false }
                        };

                        // Email is captured before Clear so the confirmation page still receives
                        // it; Clear follows the navigation, so the fields and photo that
                        // OnNavigatedFrom writes back are cleared too.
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
                
                // This also hides the loading dialog when an exception is thrown after ShowLoading
                // but before the HideLoading call inside the using block.
                _userDialogs.HideLoading();
            }
        }
    }
}
