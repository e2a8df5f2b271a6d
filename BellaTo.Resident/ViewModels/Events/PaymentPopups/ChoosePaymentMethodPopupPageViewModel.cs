/*
 * Lets a resident choose how to pay for an event, with credits, a saved card or both, before the
 * confirm step. The caller supplies the event, the card's last four digits (null when no card is
 * saved) and the credit balance. SelectedIndex holds the choice: 0 means credits are not used, any
 * other value means they are, and 2 is preselected when there is no card. OnConfirm checks that
 * any shortfall in credits can fall to a saved card, then replaces this popup with
 * ConfirmPaymentMethodPage; OnAddCreditCard replaces it with the add-card popup instead.
 * CanPressButton blocks repeated taps and is reset only on the paths that keep this popup open.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Views.Events.PaymentPopups;
using BellaTo.ViewModels;
using BellaTo.Utils;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.Resident.ViewModels.Events.PaymentPopups
{
    public class ChoosePaymentMethodPopupPageViewModel : ViewModelBase
    {
        #region -- Private helpers --

        private Domain.Event _event;
        private bool _isErrorTextVisible;
        private double _creditsMoney;
        private string _lastfourNumberOfCreditCard;
        /// <summary>
        /// Payment choice from the view; only the values 0 and 2 are tested in this class.
        /// </summary>
        private int _selectedIndex;
        private bool _isExistCredit;

        #endregion -- Private helpers --

        #region -- Constructors --

        private readonly IPopupNavigation _popupNavigation;
        private readonly IPaymentInteractor _paymentInteractor;
        private readonly IEventsInteractor _eventsInteractor;
        
        public ChoosePaymentMethodPopupPageViewModel(INavigationService navigationService,
                                                     IPopupNavigation popupNavigation,
                                                     IEventsInteractor eventsInteractor, 
                                                     IPaymentInteractor paymentInteractor, 
                                                     IUserDialogs userDialogs,
                                                     Domain.Event @event,
                                                     string lastFourNumberOfCreditCard,
                                                     double creditsMoney) : base(navigationService, userDialogs)
        {
            _popupNavigation = popupNavigation;
            _paymentInteractor = paymentInteractor;
            _eventsInteractor = eventsInteractor;
            CanPressButton = true;

            Event = @event;
            LastFourNumberOfCreditCard = lastFourNumberOfCreditCard;
            CreditsMoney = creditsMoney;
            // Any positive balance counts as credit; a balance of 0 gives false.
            IsExistCredit = CreditsMoney > 0;
            // Without a saved card, the selection starts at 2, which uses credits.
            if (LastFourNumberOfCreditCard == null)
                SelectedIndex = 2;
        }

        #endregion -- Constructors --

        #region -- ICommand implementations --

        public ICommand ShowToolTipCommand => new DelegateCommand(async () => await OnShowToolTip());
        public ICommand AddCreditCardCommand => new DelegateCommand(async () => await OnAddCreditCard());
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
        public bool IsErrorTextVisible
        {
            get => _isErrorTextVisible;
            set => SetProperty(ref _isErrorTextVisible, value);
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

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

        public bool IsExistCredit
        {
            get => _isExistCredit;
            set => SetProperty(ref _isExistCredit, value);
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

        private async Task OnConfirm()
        {
            // Stops a second tap from starting another confirm while dialogs or popup changes are
            // still running.
            if (CanPressButton == false) return;
            CanPressButton = false;
            // Credits are below the price, index 2 is chosen and a card is on file, so the user
            // must accept that the card pays the rest. For example, 10 credits against a price of
            // 25 leaves 15 for the card. Cancel re-enables the button and stays on this popup.
            if (CreditsMoney < Event.Price && SelectedIndex == 2 && LastFourNumberOfCreditCard != null)
            {
                var result = await _userDialogs.ConfirmAsync("Not enough Available Credits to complete this transaction. The rest of the payment will be charged to your Credit Card", "Not Enough Available Credits ", "Confirm", "Cancel");
                if (!result)
                {
                    CanPressButton = true;
                    return;
                }
            }
            
            // Credits are below the price, credits are chosen and there is no card, so nothing
            // covers the rest and the error text is shown. For example: 10 credits, a price of 25,
            // index 2 and no card.
            if (CreditsMoney < Event.Price &&  SelectedIndex != 0 && LastFourNumberOfCreditCard == null)
            {
                IsErrorTextVisible = true;
                CanPressButton = true;
                return;
            }
            // Any index other than 0 tells the confirm step to use credits.
            var useCredits = SelectedIndex != 0;
            var popupPage = new ConfirmPaymentMethodPage();
            var popupPageViewModel = new ConfirmPaymentMethodPageViewModel(NavigationService, _popupNavigation, _eventsInteractor, _userDialogs, Event, useCredits, LastFourNumberOfCreditCard, CreditsMoney);
            popupPage.BindingContext = popupPageViewModel;
            // This popup is popped before the confirm popup is pushed, so only one payment popup
            // is open; CanPressButton stays false on this closed instance.
            await _popupNavigation.PopAsync(true);
            await _popupNavigation.PushAsync(popupPage, true);
        }

        private async Task OnShowToolTip()
        {
            await _userDialogs.AlertAsync("If there isn’t enough money on this account, the additional amount will be charged from the credit card.");
        }
        /// <summary>
        /// Swaps this popup for the add-card popup, passing the event but not the credit balance or
        /// card digits; derived view models can override it.
        /// </summary>
        protected virtual async Task OnAddCreditCard()
        {
            if (CanPressButton == false) return;
            CanPressButton = false;
            var popupPage = new AddCreditCardPopupPage();
            var popupPageViewModel = new AddCreditCardPopupPageViewModel(NavigationService, _popupNavigation, _paymentInteractor, _eventsInteractor, _userDialogs, Event);
            popupPage.BindingContext = popupPageViewModel;
            await _popupNavigation.PopAsync(true);
            await _popupNavigation.PushAsync(popupPage, true);
        }

        #endregion -- Private helpers --
    }
}
