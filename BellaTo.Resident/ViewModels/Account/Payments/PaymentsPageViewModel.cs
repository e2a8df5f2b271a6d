/*
 * Shows the saved card's last four digits and the account credit, loaded by Init, which OnRetry
 * calls after setting the loading state. It exposes commands for adding, changing or deleting the
 * card and for showing option sheets and popups. Add and change open the same edit page, told
 * apart by the isAddCreditCard parameter. From the options sheet, delete first goes through a
 * confirmation popup. A successful delete reloads the data through OnRetry. Logging out pushes a
 * logout popup wired to this view model's navigation, dialog, popup and auth services.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.ViewModels;
using BellaTo.Controls;
using StateManager = BellaTo.Controls.StateManager;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.Resident.Utils;
using BellaTo.Views.Logout;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.Resident.ViewModels.Account.Payments
{
    public class PaymentsPageViewModel : ViewModelBase
    {
        #region -- Private properties Area --

        private double _creditsMoney;

        private string _lastfourNumberOfCreditCard;

        private readonly IPaymentInteractor _paymentInteractor;

        private readonly IPopupNavigation _popupNavigation;
        
        private readonly IAuthInteractor _authInteractor;

        #endregion

        #region -- Constructor --
        public PaymentsPageViewModel(INavigationService navigationService, IPaymentInteractor paymentInteractor, IUserDialogs userDialogs, IPopupNavigation popupNavigation, IAuthInteractor authInteractor) : base(navigationService, userDialogs)
        {
            _paymentInteractor = paymentInteractor;

            _popupNavigation = popupNavigation;

            _authInteractor = authInteractor;

            Title = "Payments";
        }

        #endregion

        #region -- Commads --

        /// <summary>
        /// Each of these getters builds a new DelegateCommand on every read, so a binding and the
        /// popup receive separate command instances.
        /// </summary>
        public ICommand AddCreditCardCommand => new DelegateCommand(async () => await OnAddCreditCard());
        
        public ICommand ChangeCreditCardCommand => new DelegateCommand(async () => await OnChangeCreditCard());

        public ICommand DeleteCreditCardCommand => new DelegateCommand(async () => await OnDeleteCreditCard());
        
        public ICommand ShowToolTipCommand => new DelegateCommand(async () => await OnShowToolTip());

        public ICommand OpenCardOptionsCommand => new DelegateCommand(async () => await OnOpenCardOptions());
      
        public ICommand ShowActionPopupCommand => new DelegateCommand(async () => await OnShowActionPopup());

        #endregion

        #region -- Public properties --

        public double CreditsMoney
        {
            get => _creditsMoney;
            set => SetProperty(ref _creditsMoney, value);
        }

        public string LastFourNumberOfCreditCard
        {
            get => _lastfourNumberOfCreditCard;
            set => SetProperty(ref _lastfourNumberOfCreditCard, value);
        }
        #endregion

        #region -- Private helpers --

        /// <summary>
        /// The force argument is not read here. Exceptions are reported; any but the app's own
        /// then show the error state, which offers a retry.
        /// </summary>
        private async Task Init(bool force = false)
        {
            try
            {
                var response = await _paymentInteractor.GetPaymentDate();

                if (response.IsSuccessful)
                {
                    // A missing card leaves this null rather than failing.
                    LastFourNumberOfCreditCard = response.Data?.Card?.LastFour;

                    // If Data is null, the null-conditional yields null and the cast to double
                    // throws InvalidOperationException. The general catch then turns that into the
                    // error state.
                    CreditsMoney = (double) response.Data?.Credits;

                    State = StateManager.States.Normal;
                }
                else
                {
                    Error = GetErrorText(response.ErrorMessage);

                    State = StateManager.States.Error;
                }
            }
            catch (BellaToException exception)
            {
                await HandleExceptions(exception);
            }
            catch (Exception ex)
            {
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
                Error = GetErrorText(ex.Message);
                State = StateManager.States.Error;
            }
        }

        /// <summary>
        /// The state is set to Loading before the fetch. Init then moves it to Normal or Error,
        /// except on the app's own exceptions, which it hands to HandleExceptions.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = StateManager.States.Loading;
            await Init();
        }

        private async Task OnShowActionPopup()
        {
            // The delete command is handed to the popup together with the title, message and
            // Accept/Cancel labels.
            var popup = new ActionPopupView(DeleteCreditCardCommand, _popupNavigation, "Delete Credit Card", "Are you sure you want to delete credit card?", "Accept", "Cancel");
            
            await _popupNavigation.PushAsync(popup);
        }

        private async Task OnAddCreditCard()
        {
            var parameters = new NavigationParameters
            {
                { "isAddCreditCard", true}
            };

            await NavigationFlow.NavigateToEditCreditCardPage(NavigationService, parameters);
        }

        private async Task OnChangeCreditCard()
        {
            var parameters = new NavigationParameters 
            {
                { "isAddCreditCard", false}
            };

            await NavigationFlow.NavigateToEditCreditCardPage(NavigationService, parameters);
        }

        private async Task OnDeleteCreditCard()
        {
            try
            {
                _userDialogs.ShowLoading();

                var response = await _paymentInteractor.DettachCard();

                // Loading is hidden before the reload because OnRetry switches the page to its own
                // Loading state. The finally block hides it again if the call throws.
                _userDialogs.HideLoading();

                if (response.IsSuccessful)
                {
                    // This short pause comes between hiding the loading dialog and the reload and
                    // toast that follow.
                    await Task.Delay(100);

                    await OnRetry();
                    
                    // The success toast appears only after the reload has finished, so the page
                    // already shows the updated card data.
                    _userDialogs.Toast(Constants.CardDeletedSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
                else
                {
                    await Task.Delay(100);
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));    
                }
            }
            catch (BellaToException exception)
            {
                await HandleExceptions(exception);
            }
            catch (Exception ex)
            {
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
            finally
            {
                _userDialogs.HideLoading();
            }
        }

        private async Task OnShowToolTip()
        {
            await _userDialogs.AlertAsync("If there isn’t enough money on this account, the additional amount will be charged from the credit card.");
        }

        private async Task OnOpenCardOptions()
        {
            // The result is the tapped button's text, matched against the labels below. Cancel or
            // any other result falls to the default case and does nothing.
            var result = await _userDialogs.ActionSheetAsync(null, "Cancel", null, null, "Change", "Delete");

            switch (result)
            {
                case "Change":
                    await OnChangeCreditCard();
                    break;

                case "Delete":
                    // Delete opens the confirmation popup instead of detaching the card right
                    // away.
                    await OnShowActionPopup();
                    break;

                default:
                    break;
            }
        }

        protected override async Task OnLogOut()
        {
            LogoutPopupPage popupPage = new LogoutPopupPage();
            // The popup's view model is built by hand from this view model's services and attached
            // as the binding context before the popup is pushed.
            LogoutPopupPageViewModel popupPageViewModel = new LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation, _authInteractor);
            popupPage.BindingContext = popupPageViewModel;
            await _popupNavigation.PushAsync(popupPage);
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }

        #endregion
    }
}
