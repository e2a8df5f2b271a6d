/*
 * Commercial-tenant edit-profile screen. On arrival it copies the passed Profile into the base's
 * editable fields. On update it validates, builds a new Profile from those fields, sends it only
 * when it differs from the original, and then uploads any chosen photo. The page goes back on
 * success or a no-changes result and shows a toast otherwise; exceptions go to HandleExceptions or
 * to an alert.
 */
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels.Account;
using Prism.Navigation;
using System;
using System.IO;
using System.Threading.Tasks;

namespace BellaTo.Resident.ViewModels.Commercial
{
    public class EditProfilePageViewModel : EditPessonalInfoPageBaseViewModel
    {
        public EditProfilePageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IAccountInteractor accountInteractor) : base(navigationService, userDialogs, accountInteractor)
        {
            Title = "Edit Profile";
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The as cast yields null when the parameter is missing or is not a Profile, and the
            // fields are then left as they were.
            Profile = parameters["profile"] as Profile;

            if (Profile != null)
            {
                Gender = Profile.Gender == BellaTo.Utils.Enums.Gender.None
                    ? BellaTo.Utils.Enums.Gender.None
                    : Profile.Gender;

                FirstName.Value = Profile.FirstName;
                LastName.Value = Profile.LastName;
                Email.Value = Profile.Email;
                PhoneNumber.Value = Profile.PhoneNumber;

                Birthday.Value = Profile.Birthday?.ToString(Constants.DateDisplayFormatString);
                Work.Value = Profile.WorkPlace;
                ImagePath = Profile.ImagePath;
            }

            // Both error texts are set to a single space whether or not a profile arrived.
            ImageErrorText = " ";
            GenderErrorText = " ";
        }

        protected override async Task OnUpdateProfile()
        {
            try
            {
                // Returning on failed validation happens before ShowLoading, so no loading
                // indicator appears.
                if (!Validate())
                {
                    return;
                }

                // An empty birthday becomes null rather than a parse error.
                DateTime? birthdayDT;

                if (!string.IsNullOrEmpty(Birthday.Value))
                {
                    birthdayDT = DateTime.Parse(Birthday.Value, Constants.DateCulture);
                }
                else
                {
                    birthdayDT = null;
                }

                var editedProfile = new Profile(Email.Value, FirstName.Value, LastName.Value, PhoneNumber.Value,
                    birthdayDT, Work.Value, Gender);

                _userDialogs.ShowLoading();

                // Starts as a failed response; when nothing differs and no photo is chosen, this
                // is the response the final check sees.
                var response = new Response<bool>(false, "Nothing to update");

                // Equals compares the original Profile with the edited copy, and its definition
                // decides what counts as a change.
                if (!Profile.Equals(editedProfile))
                {
                    response = await _accountInteractor.UpdateProfile(editedProfile);
                }

                // A photo upload result replaces the profile update result, so only the last call
                // decides whether the page goes back; it is made only when the profile update
                // succeeded or was not needed, so a failed update is kept and shown.
                if (ProfilePhotoFile != null && (response.Data || Profile.Equals(editedProfile)))
                {
                    // The stream is disposed once the upload call returns.
                    using (Stream stream = ProfilePhotoFile?.GetStream())
                    {
                        response = await _accountInteractor.UpdateProfilePhoto(stream);
                    }
                }
                _userDialogs.HideLoading();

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
                // HideLoading also runs here, so the indicator is cleared after exceptions too.
                _userDialogs.HideLoading();
            }
        }

        protected override bool Validate()
        {
            return base.Validate();
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
