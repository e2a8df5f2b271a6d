/*
 * Backs the popup where a resident enters a card while paying for an event. Confirming validates
 * the card fields inherited from FillCreditCardDateBaseViewModel, builds Stripe card token options
 * and attaches the card through the payment interactor. On success, and also when the user taps
 * back, this popup is replaced by the payment-method popup, rebuilt with fresh card and credit
 * data. The Event passes unchanged between the popups, and CanPressButton guards OnBack and
 * OnConfirm against repeated taps.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Resident.ViewModels.Base;
using BellaTo.Resident.Views.Events.PaymentPopups;
using BellaTo.Utils.Exceptions;
using Stripe;
using Event = BellaTo.Domain.Event;
using BellaTo.Resident.Utils;
using Xamarin.Forms;

namespace BellaTo.Resident.ViewModels.Events.PaymentPopups
{
    public class AddCreditCardPopupPageViewModel : FillCreditCardDateBaseViewModel
    {
        private Event _event;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IEventsInteractor _eventsInteractor;

        public AddCreditCardPopupPageViewModel(
            INavigationService navigationService, 
            IPopupNavigation popupNavigation, 
            IPaymentInteractor paymentInteractor,
            IEventsInteractor eventsInteractor,
            IUserDialogs userDialogs,
            Event @event)
            : base(navigationService, paymentInteractor, userDialogs)
        {
            _popupNavigation = popupNavigation;
            _eventsInteractor = eventsInteractor;

            CanPressButton = true;
            Event = @event;
        }

        public ICommand ClosePopupCommand => new DelegateCommand(async () =>
        {
            await OnClosePopup();
        });

        public ICommand BackCommand => new DelegateCommand(async () =>
        {
            await OnBack();
        });

        public Event Event
        {
            get => _event;
            set => SetProperty(ref _event, value);
        }

        private async Task OnClosePopup()
        {
            await _popupNavigation.PopAsync();
        }

        /// <summary>
        /// Refetches payment data so the payment-method popup shows any newly attached card. This
        /// popup is popped before the new one is pushed, so the new popup replaces it rather than
        /// stacking on top. A null Data makes the Credits cast throw, and the catch shows that as
        /// an alert.
        /// </summary>
        private async Task OnBack()
        {
            if (CanPressButton)
            {
                try
                {

                    CanPressButton = false;

                    var response = await _paymentInteractor
                        .GetPaymentDate();

                    if (response.IsSuccessful)
                    {
                        string cardLastFour = response.Data?.Card?.LastFour;
                        double credits = (double)response.Data?.Credits;
                        await _popupNavigation.PopAsync();
                        await _popupNavigation.PushAsync(
                                new ChoosePaymentMethodPopupPage
                                {
                                    BindingContext = new ChoosePaymentMethodPopupPageViewModel(
                                        NavigationService,
                                        _popupNavigation,
                                        _eventsInteractor,
                                        _paymentInteractor,
                                        _userDialogs,
                                        Event,
                                        cardLastFour,
                                        credits)
                        });
                    }
                    else
                    {
                        await _userDialogs.AlertAsync(GetErrorText(response.ErrorMessage));
                    }
                }
                catch (Exception e)
                {
                    await _userDialogs.AlertAsync(GetErrorText(e.Message));
                }
                finally
                {
                    CanPressButton = true;
                }
            }
        }

        /// <summary>
        /// When validation fails, the handler only hides the loading indicator and returns; the
        /// finally block re-enables the button.
        /// </summary>
        protected override async Task OnConfirm()
        {
            if (CanPressButton)
            {
                try
                {
                    CanPressButton = false;
                    _userDialogs.ShowLoading();

                    if (!Validate())
                    {
                        _userDialogs.HideLoading();
                        return;
                    }

                    // ExpireDate is split by position: the first two characters are the month and
                    // everything from index 3 is the year, so "07/25" gives 7 and 25. Converting
                    // to long and back drops leading zeros, so the month is sent as "7". Text too
                    // short for Substring, or text that is not numeric, throws and is shown as an
                    // alert by the general catch.
                    var expMonth = Convert.ToInt64(ExpireDate.Value.Substring(0, 2));
                    var expYear = Convert.ToInt64(ExpireDate.Value.Substring(3));

                    var cardOptions = new TokenCreateOptions
                    {
                        Card = new TokenCardOptions
                        {
                            Number = CardNumber.Value,
                            ExpMonth = expMonth.ToString(),
                            ExpYear = expYear.ToString(),
                            Cvc = CVV.Value
                        }
                    };

                    var response = await _paymentInteractor.AttachCard(cardOptions);

                    _userDialogs.HideLoading();

                    if (response.IsSuccessful)
                    {
                        // OnBack does nothing while CanPressButton is false, so the lock is
                        // released first; the finally block sets it to true again afterwards.
                        CanPressButton = true;
                        await OnBack();
                    }
                    else
                    {
                        await _userDialogs.AlertAsync(GetErrorText(response.ErrorMessage));
                    }
                }
                catch (BellaToException e)
                {
                    _userDialogs.HideLoading();
                    await HandleExceptions(e);
                }
                catch (Exception e)
                {
                    _userDialogs.HideLoading();
                    await _userDialogs.AlertAsync(GetErrorText(e.Message));
                }
                finally
                {
                    CanPressButton = true;
                }
            }
        }

        /// <summary>
        /// Closes this popup first, then navigates to the login page with absolute navigation.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await _popupNavigation.PopAsync();
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
