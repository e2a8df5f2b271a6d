/*
 * Collects a guest's email and names from the base page's fields and adds that guest to the
 * current event through the events interactor, returning to the previous page on success.
 * Validation runs first, and a loading indicator covers the network call. Failures surface three
 * ways: an unsuccessful response becomes a toast, a BellaToException goes to the base class's
 * HandleExceptions, and any other exception becomes an alert. The logout-to-login path opens the
 * login page.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels.Events;
using Prism.Navigation;

namespace BellaTo.Resident.ViewModels.Events
{
    public class AddGuestPageViewModel : AddGuestBasePageViewModel
    {
        private readonly IEventsInteractor _eventsInteractor;
        public AddGuestPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IEventsInteractor eventsInteractor) : base(navigationService, userDialogs)
        {
            _eventsInteractor = eventsInteractor;
        }

        #region -- Overrides --

        protected override async Task Add()
        {
            try
            {
                // Invalid input returns before any guest is built or loading is shown; the finally
                // block still runs HideLoading.
                if (!Validate())
                {
                    return;
                }
                var guest = new Guest()
                {
                    Email = Email.Value,
                    FirstName = FirstName.Value,
                    LastName = LastName.Value,
                };
                // Loading
                _userDialogs.ShowLoading();
                // _eventId is held by the base class, so the guest is attached to whichever event
                // that class was given.
                var response = await _eventsInteractor.AddGuest(_eventId, guest);

                //Hide Loading
                _userDialogs.HideLoading();
                // Only a successful response leaves the page; a failed one shows the error text as
                // a toast and keeps the user here with the entered values.
                if (response.IsSuccessful)
                {
                    //Success
                    _userDialogs.Toast(Constants.AddGuestSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
                    await NavigationFlowBase.Back(NavigationService);
                }
                else
                {
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
            }
            catch (BellaToException ex)
            {
                //Error
                await HandleExceptions(ex);
            }
            catch (Exception ex)
            {
                //Display error alert
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
            finally
            {
                //Hide Loading
                _userDialogs.HideLoading();
            }
        }
        protected override async Task OnLogoutToLoginPage()
        {
            // Uses NavigationFlow's absolute login navigation, the same call the other resident
            // view models make.
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
        #endregion
    }
}
