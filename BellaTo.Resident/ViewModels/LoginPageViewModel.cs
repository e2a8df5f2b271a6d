/*
 * Signs a resident in and routes on the outcome. OnLogin wraps the inherited base sign-in in a
 * loading dialog. It then shows the failure message, logs out accounts without the Resident role,
 * or stores the user id and opens the events page. Exceptions are split by type: an unconfirmed
 * email leads to the confirmation page, app exceptions go to HandleExceptions and anything else to
 * an alert. Every path returns the inherited loginResponse field.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Prism.Navigation;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Resident.Utils;
using Xamarin.Essentials;
using BellaTo.Utils.Exceptions;
using BellaTo.Domain.Model.Domain;
using BellaTo.ViewModels;

namespace BellaTo.Resident.ViewModels
{
    public class LoginPageViewModel : LoginBasePageViewModel
    {
        public LoginPageViewModel(INavigationService navigationService, IAuthInteractor authInteractor, IUserDialogs userDialogs) :
            base(navigationService, authInteractor, userDialogs)
        {
        }
        public string WelcomeMessage => Constants.ResidentWelcomeMessage;
        protected override void OnForgotPassword()
        {
            NavigationFlow.NavigateToResetPasswordPage(NavigationService);
        }

        protected override async Task<Domain.Response<Domain.Model.Api.LoginResponseModel>> OnLogin()
        {
            try
            {
                _userDialogs.ShowLoading();

                // The base call performs the actual sign-in; the loading indicator covers only
                // that call, and the finally block hides it again on every exit path.
                loginResponse = await base.OnLogin();

                // Hiding here, and not only in finally, removes the dialog before an error is
                // shown or navigation starts.
                _userDialogs.HideLoading();

                if (!loginResponse.IsSuccessful)
                {
                    ErrorText = loginResponse.ErrorMessage;
                }
                else if (loginResponse.Data.Role != Domain.Model.Api.Role.Resident)
                {
                    // An account whose role is not Resident is logged out again, so valid
                    // credentials of other roles still fail in this app.
                    await _authInteractor.Logout(false);
                    ErrorText = Constants.UseResidentCredentialsErrorMessage;
                }
                else
                {
                    // The user id is stored before navigating, since the events page and later
                    // requests read it from Settings.
                    Settings.UserId = loginResponse.Data.UserId;

                    await NavigationFlow.NavigateToEventsPage(NavigationService);
                }

                return loginResponse;
            }
            catch (EmailNotConfirmedException)
            {
                var paramters = new NavigationParameters
                {
                    { "email", Email },
                    { "isFromLogin", true }

                };
                await NavigationFlow.NavigateToEmailConfirmationPage(NavigationService, paramters);

                // If base.OnLogin threw, loginResponse was never reassigned, so the catch paths
                // return whatever it held from an earlier attempt, or its initial value on the
                // first.
                return loginResponse;
            }
            catch (BellaToException ex)
            {
                await HandleExceptions(ex);

                return loginResponse;
            }
            catch (Exception ex)
            {
                // The general Exception catch comes last so that the more specific handlers above
                // receive their exceptions first.
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));

                return loginResponse;
            }
            finally
            {
                _userDialogs.HideLoading();
            }
        }

        /// <summary>
        /// Points the shared email-app action at the resident mailbox constant.
        /// </summary>
        protected override void OpenEmailApp()
        {
            base.OpenEmailApp(Constants.FlamingoResidentEmailURL);
        }
    }
}
