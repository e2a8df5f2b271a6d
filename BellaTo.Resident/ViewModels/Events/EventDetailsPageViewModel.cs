/*
 * Backs the resident's event details screen. It takes an Event from the navigation parameters,
 * asks the events interactor to reload it, and rebuilds the attendee list and invitation flag
 * whenever the interactor raises EventUpdated. Attend and decline go through the same interactor,
 * except that a paid event the user does not yet attend is sent to a payment-method popup instead
 * of a direct attendance change. The action handlers share CanPressButton as a guard, so a second
 * tap is ignored while a request runs, and each one sets it back to true when it finishes. Errors
 * follow one pattern: a missing event puts the page into the error state with a Back button,
 * BellaToException goes to HandleExceptions, and anything else is shown as an alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Resident.ViewModels.Events.PaymentPopups;
using BellaTo.Resident.Views.Events.PaymentPopups;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels;
using BellaTo.Views.Logout;
using Xamarin.Forms;

namespace BellaTo.Resident.ViewModels.Events
{
    public class EventDetailsPageViewModel : ViewModelBase
    {
        private Event _event;
        private ObservableCollection<UserBase> _isGoingList;
        private bool _isBusy;
        private bool _getRefund;
        private bool _isInvited;

        private readonly IEventsInteractor _eventsInteractor;
        private readonly IPaymentInteractor _paymentInteractor;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IAccountInteractor _accountInteractor;
        private readonly IAuthInteractor _authInteractor;

        public EventDetailsPageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IEventsInteractor eventsInteractor,
            IPaymentInteractor paymentInteractor,
            IPopupNavigation popupNavigation,
            IAccountInteractor accountInteractor,
            IAuthInteractor authInteractor)
            : base(navigationService, userDialogs)
        {
            _eventsInteractor = eventsInteractor;
            _paymentInteractor = paymentInteractor;
            _popupNavigation = popupNavigation;
            _accountInteractor = accountInteractor;
            _authInteractor = authInteractor;

            // The subscription lasts for the view model's lifetime; Destroy detaches it so the
            // interactor stops calling into this instance after the page is gone.
            _eventsInteractor.EventUpdated += OnEventUpdated;

            // Starts unlocked so the first Attend or Decline tap is handled.
            CanPressButton = true;
            Title = "Event Details";
        }

        /// <summary>
        /// Each read of these expression-bodied command properties creates a new DelegateCommand
        /// instance.
        /// </summary>
        public ICommand AttendCommand => new DelegateCommand(async () =>
            {
                await OnAttend();
            });

        public ICommand DeclineCommand => new DelegateCommand(async () =>
            {
                await OnDecline();
            });

        /// <summary>
        /// CanExecute is false while IsGoingList is null or empty, because the null-conditional
        /// Count yields null and null &gt; 0 is false.
        /// </summary>
        public ICommand ShowAttendeesCommand
            => new DelegateCommand(async () => await OnShowAttendees(), () => IsGoingList?.Count() > 0);

        public ICommand RefreshCommand => new DelegateCommand(async () =>
            {
                await OnRefresh();
            });

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Nothing is loaded when the page is reached without parameters, but CanPressButton is
            // still reset below, so the buttons are re-enabled on every navigation to this page.
            if (parameters.Count != 0)
            {
                if (parameters["event"] != null)
                {
                    Event = (Event)parameters["event"];
                }

                // The fetch is queued on the main thread and not awaited, so CreateIsGoingList below
                // runs on the navigation payload before the server reply arrives.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await OnRetry();
                });

                // Reads whatever Event holds at this point, which here is the instance passed
                // under the "event" key.
                CreateIsGoingList();
            }

            CanPressButton = true;
        }

        public override void Destroy()
        {
            base.Destroy();
            _eventsInteractor.EventUpdated -= OnEventUpdated;
        }

        public Event Event
        {
            get => _event;
            set => SetProperty(ref _event, value);
        }

        public ObservableCollection<UserBase> IsGoingList
        {
            get => _isGoingList;
            set => SetProperty(ref _isGoingList, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public bool GetRefund
        {
            get => _getRefund;
            set => SetProperty(ref _getRefund, value);
        }

        public bool IsInvited
        {
            get => _isInvited;
            set => SetProperty(ref _isInvited, value);
        }

        /// <summary>
        /// Handler for the interactor's EventUpdated. A null event is ignored, so the page keeps
        /// showing its previous data.
        /// </summary>
        private void OnEventUpdated(Event @event, bool isUpdate)
        {
            if (@event != null)
            {
                // Copies the listed fields into a fresh Event instead of storing the raised
                // instance, so this page holds an object separate from the one the interactor
                // passed in.
                Event = new Event
                {
                    Attendees = @event.Attendees,
                    BuildingId = @event.BuildingId,
                    BuildingName = @event.BuildingName,
                    Description = @event.Description,
                    EndTime = @event.EndTime,
                    EventPaymentType = @event.EventPaymentType,
                    Floor = @event.Floor,
                    Id = @event.Id,
                    ImagePath = @event.ImagePath,
                    Instructor = @event.Instructor,
                    IsAttending = @event.IsAttending,
                    IsLoading = @event.IsLoading,
                    MaxNumberOfAttendance = @event.MaxNumberOfAttendance,
                    Name = @event.Name,
                    IsPaid = @event.IsPaid,
                    Price = @event.Price,
                    Room = @event.Room,
                    StartTime = @event.StartTime,
                    EventPrivateStatus = @event.EventPrivateStatus,
                    DeclinedResidents = @event.DeclinedResidents,
                    VisibleForResidents = @event.VisibleForResidents
                };

                // The attendee list and IsInvited are derived from Event, so they are rebuilt
                // after the replacement.
                CreateIsGoingList();
                RaisePropertyChanged(nameof(Event.IsLoading));
                RaisePropertyChanged(nameof(Event.IsAttending));
                RaisePropertyChanged(nameof(Event));
            }
        }

        /// <summary>
        /// Reload path behind RefreshCommand. It calls GetEvent with true as the second argument
        /// and locks the buttons while the call runs. Only a failed response is acted on here;
        /// within this class, Event is replaced only by OnNavigatedTo and OnEventUpdated.
        /// </summary>
        private async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                CanPressButton = false;

                Response<Event> eventResponse = await _eventsInteractor
                    .GetEvent(Event.Id, true);

                if (!eventResponse.IsSuccessful)
                {
                    _userDialogs.Toast(GetErrorText(eventResponse.ErrorMessage),
                        TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
            }
            catch (EventNotFoundException)
            {
                Error = "Unfortunately, this event is already deleted. Please refresh Events Page";
                RetryButtonText = Constants.BackString;
                State = States.Error;
            }
            catch (BellaToException e)
            {
                await HandleExceptions(e);
            }
            catch (Exception e)
            {
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
            }
            finally
            {
                IsBusy = false;
                CanPressButton = true;
            }
        }

        /// <summary>
        /// Runs on first navigation and from the error state. RetryButtonText equal to the retry
        /// string or empty means reload; any other text, such as the Back text set when the event
        /// was not found, leaves the page instead.
        /// </summary>
        protected override async Task OnRetry()
        {
            if (RetryButtonText.Equals(Constants.RetryString)
                || RetryButtonText == string.Empty)
            {
                // Loading is set before Init. Init moves the page to Normal on success, or to
                // Error on a failed response or a missing event.
                State = States.Loading;
                await Init();
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// Fetches the event by Event.Id to confirm it still exists and to set the page state; the
        /// response data is not stored here.
        /// </summary>
        private async Task Init(bool force = false)
        {
            try
            {
                var response = await _eventsInteractor
                    .GetEvent(Event.Id);

                if (response.IsSuccessful)
                {
                    State = States.Normal;
                }
                else
                {
                    Error = GetErrorText(response.ErrorMessage);
                    RetryButtonText = Constants.RetryString;
                    State = States.Error;
                }
            }
            catch (EventNotFoundException)
            {
                Error = Constants.EventNotFoundOnResidentErrorMessage;
                RetryButtonText = Constants.BackString;
                State = States.Error;
            }
            catch (BellaToException e)
            {
                await HandleExceptions(e);
            }
            catch (Exception e)
            {
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
            }
        }

        /// <summary>
        /// Rebuilds IsGoingList from the current Event. Attendees come first with IsChoosen true,
        /// then the visible-for-residents users and the declined residents, both with IsChoosen
        /// false. The user objects are the ones Event holds, so their flags change in place. It
        /// also clears Settings.InstructorIdOnEvent. A null Event, or a null one of its three
        /// lists, makes this throw.
        /// </summary>
        private void CreateIsGoingList()
        {
            var list = new List<UserBase>();
            Settings.InstructorIdOnEvent = string.Empty;

            string id = _accountInteractor.GetUserId();

            // IsInvited is true when the current user's id appears in VisibleForResidents, when
            // the event is private, or when the user already attends. For example, a public event
            // the user has not joined and is not listed in gives false.
            if (Event.VisibleForResidents.FirstOrDefault((UserBase user) => user.Id == id) != null || Event.EventPrivateStatus == EventPrivateStatus.Private || Event.IsAttending
            )
            {
                IsInvited = true;
            }
            else
            {
                IsInvited = false;
            }

            foreach (var user in Event.Attendees)
            {
                user.IsChoosen = true;
                list.Add(user);
            }

            foreach (var user in Event.VisibleForResidents)
            {
                user.IsChoosen = false;
                list.Add(user);
            }

            foreach (var user in Event.DeclinedResidents)
            {
                user.IsChoosen = false;
                list.Add(user);
            }

            IsGoingList = new ObservableCollection<UserBase>(list);
        }

        /// <summary>
        /// Attend handler. The guards run in this order: the button lock, an event that has already
        /// ended, capacity, then the paid-event branch. Only a free event, or one the user already
        /// attends, reaches ChangeAttendance.
        /// </summary>
        private async Task OnAttend()
        {
            if (CanPressButton)
            {
                try
                {
                    CanPressButton = false;

                    if (Event.EndTime < DateTimeOffset.Now)
                    {
                        _userDialogs.Toast(
                            Constants.EventIsAlreadyCompletedError,
                            TimeSpan.FromSeconds(Constants.ToastExistTime));
                        return;
                    }

                    // Counts the user as one more attendee unless they already attend. With 10
                    // attendees and a maximum of 10, 11 > 10 shows the full toast. If Attendees is
                    // null the sum is null, the comparison is false, and the check passes.
                    if ((Event.Attendees?.ToList().Count + 1) >
                        Event.MaxNumberOfAttendance
                        && !Event.IsAttending)
                    {
                        _userDialogs.Toast(Constants.EventFullErrorMessage,
                            TimeSpan.FromSeconds(Constants.ToastExistTime));
                        await Task.Delay(300);

                        return;
                    }

                    // The paid branch below returns early, but that return still reaches the
                    // finally block, which hides this loading indicator.
                    _userDialogs.ShowLoading();

                    if (Event.EventPaymentType == EventPaymentType.Paid &&
                        !Event.IsAttending)
                    {
                        // For a paid event the user does not yet attend, the popup takes over both
                        // payment and attendance.
                        await CreateChoosePaymentMethodPopup();
                        return;
                    }

                    var response = await _eventsInteractor
                        .ChangeAttendance(Event);

                    _userDialogs.HideLoading();

                    // Paid events not yet attended returned above, so this branch runs only if
                    // Event.IsAttending reads false after ChangeAttendance. GetRefund then decides
                    // whether the reserve-money page opens.
                    if (response.IsSuccessful &&
                        Event.EventPaymentType == EventPaymentType.Paid &&
                        !Event.IsAttending)
                    {
                        Event.IsLoading = false;

                        if (GetRefund)
                        {
                            await NavigationFlow.NavigateToReserveMoneyPage(NavigationService);
                        }
                    }

                    if (!response.IsSuccessful)
                    {
                        _userDialogs.Toast(GetErrorText(response.ErrorMessage),
                            TimeSpan.FromSeconds(Constants.ToastExistTime));
                    }
                }
                catch (EventNotFoundException)
                {
                    // The finally block also hides the loading indicator; hiding it here removes
                    // it before the error state or alert appears.
                    _userDialogs.HideLoading();
                    Error = Constants.EventNotFoundOnResidentErrorMessage;
                    RetryButtonText = Constants.BackString;
                    State = States.Error;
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
                    _userDialogs.HideLoading();
                }
            }
        }

        /// <summary>
        /// Decline handler. When the user attends, it first navigates to the add-guest page with
        /// the event id, and then asks for confirmation in either case.
        /// </summary>
        private async Task OnDecline()
        {
            if (CanPressButton)
            {
                try
                {
                    if (Event.IsAttending)
                    {
                        await NavigationFlow.NavigateToAddGuestPage(NavigationService,
                            new NavigationParameters { { "eventId", _event.Id } });
                    }

                    bool isConfirmed = await _userDialogs.ConfirmAsync(
                        "Are you sure you want to decline this event?",
                        "Decline Event",
                        "Confirm",
                        "Discard");

                    if (!isConfirmed)
                    {
                        return;
                    }

                    _userDialogs.ShowLoading();
                    // The lock is taken only after confirmation, so dismissing the dialog leaves
                    // the buttons enabled.
                    CanPressButton = false;

                    var response = await _eventsInteractor
                        .DeclineEvent(Event.Id);

                    _userDialogs.HideLoading();

                    if (response.IsSuccessful)
                    {
                        var parameters = new NavigationParameters
                        {
                            { "isNeedRefresh", true }
                        };

                        // Sends isNeedRefresh true back to the previous page; false is passed
                        // through as the third argument to NavigationFlowBase.Back.
                        await NavigationFlowBase.Back(NavigationService, parameters, false);
                    }

                    if (!response.IsSuccessful)
                    {
                        _userDialogs.Toast(GetErrorText(response.ErrorMessage),
                            TimeSpan.FromSeconds(Constants.ToastExistTime));
                    }
                }
                catch (EventNotFoundException)
                {
                    _userDialogs.HideLoading();
                    Error = Constants.EventNotFoundOnResidentErrorMessage;
                    RetryButtonText = Constants.BackString;
                    State = States.Error;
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
                    _userDialogs.HideLoading();
                    CanPressButton = true;
                }
            }
        }

        /// <summary>
        /// Loads the user's payment data and opens the payment-method popup with the card's last
        /// four digits, the credit balance and this Event. LastFour is null when Data or Card is
        /// null. Credits is cast from a nullable value, so a null Data throws
        /// InvalidOperationException, which OnAttend's general catch shows as an alert. A failed
        /// response shows a toast instead.
        /// </summary>
        private async Task CreateChoosePaymentMethodPopup()
        {
            var response = await _paymentInteractor
                .GetPaymentDate();

            if (response.IsSuccessful)
            {
                string cardLastFour = response.Data?.Card?.LastFour;
                double credits = (double)response.Data?.Credits;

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
                _userDialogs.Toast(GetErrorText(response.ErrorMessage),
                    TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
        }

        /// <summary>
        /// Passes the combined list built by CreateIsGoingList, and whether the event is private,
        /// to the attendees page.
        /// </summary>
        private async Task OnShowAttendees()
        {
            var parameters = new NavigationParameters
            {
                { "attendees", IsGoingList },
                { "isPrivateEvent", Event.EventPrivateStatus == EventPrivateStatus.Private }
            };
            await NavigationFlow.NavigateToEventAttendeesPage(NavigationService, parameters);
        }

        /// <summary>
        /// Opens the logout popup, giving its view model the auth interactor together with the
        /// navigation and dialog services.
        /// </summary>
        protected override async Task OnLogOut()
        {
            await _popupNavigation.PushAsync(new LogoutPopupPage
            {
                BindingContext = new LogoutPopupPageViewModel(
                        NavigationService,
                        _userDialogs,
                        _popupNavigation,
                        _authInteractor)
            });
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
