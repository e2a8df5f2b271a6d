/*
 * Handles the resident app's forgot-password request: it checks the email, calls the auth
 * interactor's ForgotPassword while a loading overlay is shown, then either pushes a confirmation
 * popup or shows the error as a toast. The send button is disabled for the whole request and
 * turned back on along every exit path, including a failed check and a thrown request.
 */
using Acr.UserDialogs;
using Plugin.InputKit.Shared.Controls;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Threading.Tasks;
using BellaTo.Resident.Views;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.ViewModels;
using BellaTo.Utils;

namespace BellaTo.Resident.ViewModels
{
    public class ResetPasswordPageViewModel : ResetPasswordBasePageViewModel
    {
        public ResetPasswordPageViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            IAuthInteractor authInteractor, IPopupNavigation popupNavigation)
            : base(navigationService, userDialogs, authInteractor, popupNavigation)
        {
        }

        protected override async Task OnResetPassword()
        {
            CanPressSendButton = false;

            if (!ValidateEmail(true))
            {
                CanPressSendButton = true;
                return;
            }

            _userDialogs.ShowLoading();

            BellaTo.Domain.Response<bool> forgotPasswordResponse;
            try
            {
                // Failures arrive in two ways: a thrown exception, shown as an alert, or a
                // response whose IsSuccessful is false, shown as a toast.
                forgotPasswordResponse = await _authInteractor.ForgotPassword(Email.Value);
            }
            catch (Exception e)
            {
                // A request that throws hides the loading overlay and re-enables the button too.
                _userDialogs.HideLoading();
                CanPressSendButton = true;
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
                return;
            }

            _userDialogs.HideLoading();

            if (forgotPasswordResponse.IsSuccessful)
            {
                CanPressSendButton = true;

                // The popup and its view model are built here by hand, so the binding context must
                // be set before the page is pushed on the popup stack.
                ResetPassewordPopupPage page = new ResetPassewordPopupPage();
                ResetPasswordPopupPageViewModel resetPasswordPopupPageViewModel = new ResetPasswordPopupPageViewModel(
                    NavigationService, _userDialogs, _popupNavigation);
                page.BindingContext = resetPasswordPopupPageViewModel;
                await _popupNavigation.PushAsync(page);
            }
            else
            {
                CanPressSendButton = true;

                _userDialogs.Toast(GetErrorText(forgotPasswordResponse.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
        }
    }
}
