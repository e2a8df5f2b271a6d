/*
 * Carries out the last step of paying for an event: it holds the chosen payment details and, on
 * confirm, asks the events interactor to change attendance. The previous popup passes the event,
 * whether credits are used, the card's last four digits and the balance. Only Event and UseCredits
 * reach the interactor call; the other two are only stored as bindable properties. On success the
 * popup closes and a confirmation alert follows. On a failed response or an exception, the popup
 * stays open and an alert gives the reason. The OnLogoutToLoginPage override closes the popup
 * before the absolute navigation to the login page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BellaTo.Resident.ViewModels.Events.PaymentPopups
{
    public class ConfirmPaymentMethodPageViewModel : ViewModelBase
    {
        #region -- Private helpers --

        private Domain.Event _event;
        private double _creditsMoney;
        private string _lastfourNumberOfCreditCard;
        private bool _useCredits;

        #endregion -- Private helpers --

        #region -- Constructors --
        private readonly IPopupNavigation _popupNavigation;
        private readonly IEventsInteractor _eventsInteractor;

        public ConfirmPaymentMethodPageViewModel(INavigationService navigationService,
                                                 IPopupNavigation popupNavigation,
                                                 IEventsInteractor eventsInteractor,
                                                 IUserDialogs userDialogs,
                                                 Domain.Event @event,
                                                 bool useCredits,
                                                 string lastFourNumberOfCreditCard,
                                                 double creditsMoney = 0) : base(navigationService, userDialogs)
        {
            _popupNavigation = popupNavigation;
            _eventsInteractor = eventsInteractor;
            // Starts enabled; OnConfirm disables it while the request runs, and its finally block
            // turns it back on.
            CanPressButton = true;

            Event = @event;
            UseCredits = useCredits;
            LastFourNumberOfCreditCard = lastFourNumberOfCreditCard;
            CreditsMoney = creditsMoney;
        }

        #endregion -- Constructors --

        #region -- ICommand implementations --

        public ICommand ConfirmCommand => new DelegateCommand(async () => await OnConfirm());
        public ICommand ClosePopupCommand => new DelegateCommand(async () => await OnClosePopup());
        public ICommand ShowPriceToolTipCommand => new DelegateCommand(async () => await OnShowPriceToolTip());
        #endregion -- ICommand implementations --

        #region -- Public properties --

        public Domain.Event Event
        {
            get => _event;
            set => SetProperty(ref _event, value);
        }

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

        public bool UseCredits
        {
            get => _useCredits;
            set => SetProperty(ref _useCredits, value);
        }
        #endregion -- Public properties --

        #region -- Private helpers --
        private async Task OnShowPriceToolTip()
        {
            await _userDialogs.AlertAsync(Constants.CancellationPolicyString);
        }

        private async Task OnClosePopup()
        {
            await _popupNavigation.PopAsync(true);
        }

        /// <summary>
        /// The CanPressButton guard means a double tap sends only one request.
        /// </summary>
        private async Task OnConfirm()
        {
            if (CanPressButton == false) return;
            try
            {
                CanPressButton = false;
                // The loading indicator is hidden right after the call, and first in each catch,
                // so the result and error alerts are not covered.
                _userDialogs.ShowLoading();
                var response = await _eventsInteractor.ChangeAttendance(Event, UseCredits);
                _userDialogs.HideLoading();
                if (response.IsSuccessful)
                {
                    // The popup closes before the success alert, so the alert appears over the
                    // page beneath it.
                    await _popupNavigation.PopAsync(true);
                    await _userDialogs.AlertAsync("Your payment has been completed successfully.");
                }
                else
                    await _userDialogs.AlertAsync(GetErrorText(response.ErrorMessage));
            }
            catch (EventNotFoundException)
            {
                // Catches are tried in order, so these two event-specific exceptions get their
                // fixed messages before the BellaToException handler is reached.
                _userDialogs.HideLoading();
                await _userDialogs.AlertAsync(Constants.EventNotFoundOnResidentErrorMessage);
            }
            catch (EventIncorrectCostException)
            {
                _userDialogs.HideLoading();
                await _userDialogs.AlertAsync(Constants.EventIncorrectCostErrorMessage);
            }
            catch (BellaToException ex)
            {
                _userDialogs.HideLoading();
                await HandleExceptions(ex);
            }
            catch (Exception exception)
            {
                _userDialogs.HideLoading();
                await _userDialogs.AlertAsync(GetErrorText(exception.Message));
            }
            finally
            {
                // Also runs after success, so the button is re-enabled even though the popup has
                // already closed.
                _userDialogs.HideLoading();
                CanPressButton = true;
            }
        }

        /// <summary>
        /// Pops the popup first, so it does not stay on top once the login page replaces the
        /// navigation stack.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await _popupNavigation.PopAsync(true);
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
        #endregion -- Private helpers --
    }
}
