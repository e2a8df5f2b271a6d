/*
 * Drives the resident events list: it loads events from the events interactor in pages of 15,
 * keeps them in an infinite-scroll collection, and lets the user filter by event type and by
 * availability. Loads start from the constructor, from navigation callbacks, from both filters and
 * from pull-to-refresh, and each of them reaches Init, which resets the paging offset and rebuilds
 * the collection. Attending an event either changes attendance directly or, for a paid event the
 * user is not yet attending, opens a payment-method popup. CanPressButton is cleared by taps and
 * restored by navigation callbacks and after each attend attempt, so repeated taps are ignored.
 * Updates pushed by the events interactor are copied onto matching items already in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Resident.ViewModels.Events.PaymentPopups;
using BellaTo.Resident.Views.Account;
using BellaTo.Resident.Views.Events.PaymentPopups;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Views.Events;
using BellaTo.Utils.Enums;
using BellaTo.Views.Logout;
using Xamarin.Forms;
using Constants = BellaTo.Utils.Constants;

namespace BellaTo.Resident.ViewModels
{
    public class EventsPageViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<Event> _events;
        private Survey _survey;
        private bool _getRefund;
        private bool _isWorking;
        private bool _isRefreshing;
        private EventTypeFilterEnum _eventTypeFilter;
        private int _eventsFilterEventCount;
        private bool _isFirstSurvey;
        private int _allFilterEventCount;
        private int _appointmentsFilterEventCount;
        private bool _isFilterVisible;
        /// <summary>
        /// Read by the collection's OnCanLoadMore; set to true by Init and to false once a page
        /// request returns no data.
        /// </summary>
        private bool _canLoadMore;
        /// <summary>
        /// Offset of the next page request; Init resets it to 0 and each load-more call adds 15
        /// before fetching.
        /// </summary>
        private int _skip;
        private readonly IEventsInteractor _eventsInteractor;
        private readonly IPaymentInteractor _paymentInteractor;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IAuthInteractor _authInteractor;
        private readonly INotificationsInteractor _notificationsInteractor;
        private readonly ISurveyInteractor _surveyInteractor;

        public EventsPageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IEventsInteractor eventsInteractor,
            IPaymentInteractor paymentInteractor,
            IAuthInteractor authInteractor,
            INotificationsInteractor notificationsInteractor,
            IPopupNavigation popupNavigation, ISurveyInteractor surveyInteractor)
            : base(navigationService, userDialogs)
        {
            _eventsInteractor = eventsInteractor;
            _paymentInteractor = paymentInteractor;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            _surveyInteractor = surveyInteractor;
            _notificationsInteractor = notificationsInteractor;
            // Subscribes for the life of the view model so that changes made elsewhere, such as on
            // the details page, are copied into the visible list.
            _eventsInteractor.EventUpdated += OnEventUpdated;
            CanPressButton = true;
            // The first load runs off the UI thread; OnRetry sets State to Loading before
            // fetching, so the page shows a loading state straight away.
            Task.Run(async () =>
            {
                await OnRetry();
            });
            // The pending-survey check is skipped when the app was opened from a notification.
            if (!Constants.IsComeFromNotification)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var pendingSurvey = await App.Instance.CheckUserIsAnyPendingSurvey();
                    if (pendingSurvey != null)
                    {
                        surveyPopUp(pendingSurvey);
                    }
                });
            }
            Title = "Events";
            // Badge reset failures are swallowed inside ResetBadge, so a failed reset never
            // affects page loading.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await ResetBadge();
            });
            IsFilterVisible = true;
        }

        public int SelectedOption { get; set; }
        public bool? IsFull { get; set; }

        public ICommand AttendCommand => new DelegateCommand<Event>(async (e) => await OnAttend(e));
        public ICommand OpenDetailsCommand => new DelegateCommand<Event>(async (Event e) => await OnOpenDetails(e));
        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRefresh());
        public ICommand OpenPopupCommand { get; set; }
        /// <summary>
        /// Passes the current availability choice to the filter page, which is expected to send
        /// back "SelectedIndex"; OnNavigatedTo reads that value.
        /// </summary>
        public ICommand EventFilterCommand => new DelegateCommand(async () =>
                                        {
                                            NavigationParameters parameters = new NavigationParameters();
                                            parameters.Add("SelectedIndex", SelectedOption);
                                            await NavigationService.NavigateAsync("EventFilterView", parameters);

                                        });
        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            CanPressButton = true;
            // A reload happens only when the caller passes an "isNeedRefresh" value; the load
            // keeps the current event type filter but passes no availability filter.
            if (parameters.Count > 0 && parameters["isNeedRefresh"] != null)
            {
                State = States.Loading;
                Task.Run(async () =>
                {
                    await Init(false);
                });

            }
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            CanPressButton = true;
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Handles the result from EventFilterView; the list reloads only when the chosen
            // option differs from the current one, so confirming the same choice does nothing.
            if (parameters["SelectedIndex"] != null)
            {
                int selectedOption = (int)parameters["SelectedIndex"];
                if (SelectedOption != selectedOption)
                {
                    SelectedOption = selectedOption;
                    LoadEventbyFilter(SelectedOption);
                }
            }
        }
        /// <summary>
        /// Available requests events that are not full, Full requests full events, and any other
        /// value requests all events.
        /// </summary>
        private void LoadEventbyFilter(int selectedOption)
        {
            switch (selectedOption)
            {
                // Init(true, false) asks only for events that are not full, and Init(true, true)
                // asks only for full ones; Init drops either value when the availability filter is
                // hidden.
                case (int)EventFilterType.Available:
                    State = States.Loading;
                    Task.Run(async () =>
                    {
                        await Init(true, false);
                    });
                    break;
                case (int)EventFilterType.Full:
                    State = States.Loading;
                    Task.Run(async () =>
                    {
                        await Init(true, true);
                    });
                    break;
                default:
                    State = States.Loading;
                    Task.Run(async () =>
                    {
                        await Init(true);
                    });
                    break;
            }
        }
        public InfiniteScrollCollection<Event> Events
        {
            get => _events;
            set => SetProperty(ref _events, value);
        }

        public Survey Survey
        {
            get => _survey;
            set => SetProperty(ref _survey, value);
        }

        public bool GetRefund
        {
            get => _getRefund;
            set => SetProperty(ref _getRefund, value);
        }

        public bool IsWorking
        {
            get => _isWorking;
            set => SetProperty(ref _isWorking, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public EventTypeFilterEnum EventTypeFilter
        {
            get => _eventTypeFilter;
            // Choosing any type other than All hides the availability filter, and every change
            // resets SelectedOption to 0 and reloads in the background.
            set
            {
                SetProperty(ref _eventTypeFilter, value);
                if (_eventTypeFilter == EventTypeFilterEnum.All)
                {
                    IsFilterVisible = true;
                }
                else
                {
                    IsFilterVisible = false;
                }
                SelectedOption = 0;
                Task.Run(async () => await OnRefresh());
            }
        }

        public int EventsFilterEventCount
        {
            get => _eventsFilterEventCount;
            set => SetProperty(ref _eventsFilterEventCount, value);
        }

        public bool IsFirstSurvey
        {
            get => _isFirstSurvey;
            set => SetProperty(ref _isFirstSurvey, value);
        }

        public int AllFilterEventCount
        {
            get => _allFilterEventCount;
            set => SetProperty(ref _allFilterEventCount, value);
        }

        public int AppointmentsFilterEventCount
        {
            get => _appointmentsFilterEventCount;
            set => SetProperty(ref _appointmentsFilterEventCount, value);
        }

        public bool IsFilterVisible
        {
            get => _isFilterVisible;
            set => SetProperty(ref _isFilterVisible, value);
        }

        private void OnEventUpdated(Event @event, bool isUpdate)
        {
            // Only updates are applied, and only to an item already in the list with the same Id;
            // events that are not loaded are ignored.
            if (isUpdate && @event != null)
            {
                var item = Events?.FirstOrDefault(candidate => candidate.Id == @event.Id);
                if (item != null)
                {
                    // Fields are copied onto the existing instance instead of replacing it, so the
                    // collection keeps its items and paging state while bound rows show the new
                    // values.
                    item.Attendees = @event.Attendees;
                    item.BuildingId = @event.BuildingId;
                    item.BuildingName = @event.BuildingName;
                    item.Description = @event.Description;
                    item.EndTime = @event.EndTime;
                    item.EventPaymentType = @event.EventPaymentType;
                    item.Floor = @event.Floor;
                    item.Id = @event.Id;
                    item.ImagePath = @event.ImagePath;
                    item.Instructor = @event.Instructor;
                    item.IsAttending = @event.IsAttending;
                    item.IsLoading = @event.IsLoading;
                    item.MaxNumberOfAttendance = @event.MaxNumberOfAttendance;
                    item.Name = @event.Name;
                    item.Price = @event.Price;
                    item.Room = @event.Room;
                    item.StartTime = @event.StartTime;
                    item.IsPaid = @event.IsPaid;
                    // These notifications are raised on this view model under the names
                    // "IsAttending" and "e".
                    RaisePropertyChanged("IsAttending");
                    RaisePropertyChanged("e");
                }
            }
        }

        private async Task ResetBadge()
        {
            try
            {
                await _notificationsInteractor.ResetNotificationsBadge();
            }
            catch (Exception)
            {
                //ignored
            }
        }

        private async Task Init(bool force = false, bool? isFull = null)
        {
            // Every load starts again from the first page, so the collection built below replaces
            // the previous list rather than adding to it.
            _skip = 0;
            _canLoadMore = true;
            try
            {
                // The availability filter applies only to the All type; for Events or
                // Appointments, isFull is always sent as null.
                if (!IsFilterVisible)
                {
                    isFull = null;
                }
                // First page: offset 0 and 15 items, with the current type filter.
                var response = await _eventsInteractor.GetEvents(_skip, 15, EventTypeFilter, isFull);
                if (response.IsSuccessful)
                {
                    await OnSuccessInit(response.Data, isFull);
                }
                else
                {
                    OnInitError(GetErrorText(response.ErrorMessage));
                }
            }
            catch (BellaToException exception)
            {
                // BellaToException goes to the shared handler in the base class; any other
                // exception ends in the same error path as a failed response.
                await HandleExceptions(exception);
            }
            catch (Exception exception)
            {
                OnInitError(GetErrorText(exception.Message));
            }
        }

        private async Task OnSuccessInit(IEnumerable<Event> events, bool? isFull = null)
        {
            // A null result becomes an empty list, so the collection always exists after a
            // successful load.
            Events = new InfiniteScrollCollection<Event>(events ?? new List<Event>())
            {
                OnLoadMore = async () =>
                {
                    // Pages continue from the offset Init set: 0, then 15, then 30, each request
                    // using the same type filter and the isFull value captured by this load.
                    _skip += 15;
                    var response = await _eventsInteractor.GetEvents(_skip, 15, EventTypeFilter, isFull);
                    // A null Data ends paging; a non-null page, even a short one, leaves load-more
                    // enabled.
                    _canLoadMore = response.Data != null;
                    return response.Data;
                },
                OnCanLoadMore = () => _canLoadMore
            };

            // When the first page is empty, further pages of 15 are fetched until one returns
            // items or a response has no data, so NoData is shown only after paging stops.
            while (Events.Any() == false && Events.CanLoadMore)
                await Events.LoadMoreAsync();
            State = Events.Count > 0 ? States.Normal : States.NoData;
        }

        private void CalculateEventCount(List<Event> events)
        {
            // Appends the loaded events to the list passed in, so the counts cover both that list
            // and the current collection.
            events.AddRange(Events);
            // For the Events type only the public count is recalculated, and the total adds the
            // stored appointment count. For example, 4 public events plus a stored 3 appointments
            // gives AllFilterEventCount 7.
            if (EventTypeFilter == EventTypeFilterEnum.Events)
            {
                EventsFilterEventCount =
                  events.Where(e => e.EventPrivateStatus == EventPrivateStatus.Public).Count();
                AllFilterEventCount = EventsFilterEventCount + AppointmentsFilterEventCount;
            }
            else if (EventTypeFilter == EventTypeFilterEnum.Appointments)
            {
                AppointmentsFilterEventCount =
                  events.Where(e => e.EventPrivateStatus == EventPrivateStatus.Private).Count();
                AllFilterEventCount = EventsFilterEventCount + AppointmentsFilterEventCount;
            }
            else
            {
                EventsFilterEventCount =
                    events.Where(e => e.EventPrivateStatus == EventPrivateStatus.Public).Count();
                AppointmentsFilterEventCount =
                   events.Where(e => e.EventPrivateStatus == EventPrivateStatus.Private).Count();

                // Here the total is the combined list length, so it counts every item whatever its
                // private status.
                AllFilterEventCount = events.Count;
            }

        }
        private void OnInitError(string errorMessage)
        {
            // When items are already on screen, a failed reload only shows a toast and keeps the
            // current list; the full error state appears only when nothing is loaded.
            if (Events?.Any() == true)
            {
                _userDialogs.Toast(errorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
                State = States.Normal;
            }
            else
            {
                Error = errorMessage;
                State = States.Error;
            }
        }

        private async Task OnAttend(Event e)
        {
            try
            {
                CanPressButton = false;
                // An event whose end time has passed cannot be joined or left; the finally block
                // below still resets the loading flag and CanPressButton.
                if (e.EndTime < DateTimeOffset.Now)
                {
                    _userDialogs.Toast(Constants.EventIsAlreadyCompletedError, TimeSpan.FromSeconds(Constants.ToastExistTime));
                    return;
                }
                // This counts the user as one more attendee. For example, with 10 attendees and a
                // maximum of 10, 11 > 10 makes the event full. When Attendees is null the sum is
                // null, the comparison is false and the check is skipped.
                int? numberOfUsers = e.Attendees?.ToList().Count + 1;
                int maxCount = e.MaxNumberOfAttendance;
                // Users already attending skip the capacity check, so they can always leave a full
                // event.
                if (numberOfUsers > maxCount && !e.IsAttending)
                {
                    _userDialogs.Toast(Constants.EventFullErrorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
                    await Task.Delay(300);
                    return;
                }
                e.IsLoading = true;
                // Joining a paid event goes through the payment popup instead of a direct
                // attendance change; the return still runs the finally block.
                if (e.EventPaymentType == EventPaymentType.Paid && e.IsAttending == false)
                {
                    await CreateChoosePaymentMethodPopup(e);
                    return;
                }
                // Free events, and any event the user is already attending, change attendance here
                // directly.
                var response = await _eventsInteractor.ChangeAttendance(e);
                if (response.IsSuccessful)
                {
                    if (e.EventPaymentType == EventPaymentType.Paid && e.IsAttending == false)
                    {
                        e.IsLoading = false;
                        // Leaving only opens the refund page when GetRefund is set.
                        if (GetRefund) await NavigationFlow.NavigateToReserveMoneyPage(NavigationService);
                    }
                }
                if (!response.IsSuccessful)
                {
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
                }
            }
            catch (EventNotFoundException)
            {
                _userDialogs.Toast(Constants.EventNotFoundOnResidentErrorMessage, TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
            catch (BellaToException exception)
            {
                await HandleExceptions(exception);
            }
            catch (Exception exception)
            {
                await _userDialogs.AlertAsync(GetErrorText(exception.Message));
            }
            finally
            {
                // The short delay runs after every outcome, including early returns, before the
                // row's loading flag and CanPressButton are cleared.
                await Task.Delay(100);
                e.IsLoading = false;
                CanPressButton = true;
            }
        }

        private async Task OnOpenDetails(Event e)
        {
            // CanPressButton blocks a second tap from opening a second details page; the
            // navigation callbacks set it back to true.
            if (CanPressButton)
            {
                CanPressButton = false;
                NavigationParameters parameters = new NavigationParameters
                {
                    {"event", e}
                };
                await NavigationFlow.NavigateToEventDetailsPage(NavigationService, parameters);
            }

        }

        private async Task CreateChoosePaymentMethodPopup(Event e)
        {
            // The popup needs the saved card's last four digits and the user's credit balance;
            // missing payment data is passed as a null card and 0 credits.
            var response = await _paymentInteractor.GetPaymentDate();
            if (response.IsSuccessful)
            {
                var popupPage = new ChoosePaymentMethodPopupPage()
                {
                    BindingContext = new ChoosePaymentMethodPopupPageViewModel(
                        base.NavigationService,
                        _popupNavigation,
                        _eventsInteractor,
                        _paymentInteractor,
                        _userDialogs,
                        e,
                        response.Data?.Card?.LastFour,
                        response.Data?.Credits ?? 0)
                };
                await _popupNavigation.PushAsync(popupPage);
            }
            else
            {
                _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
        }

        private async Task OnRefresh()
        {
            try
            {
                State = States.Loading;
                IsRefreshing = true;

                // For Events or Appointments, a refresh reloads without an availability filter;
                // for All, it reapplies the current SelectedOption.
                if (EventTypeFilter != EventTypeFilterEnum.All)
                {
                    await Init(true);
                }
                else
                {
                    // LoadEventbyFilter only queues the load and returns, so IsRefreshing is
                    // cleared while State still shows Loading until the data arrives.
                    LoadEventbyFilter(SelectedOption);

                }
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Used both for the first load and for retrying from the error state; it clears any
        /// availability filter.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = States.Loading;
            await Init(true);
        }

        protected override async Task OnLogOut()
        {
            // Logout confirmation is shown as a popup that receives the auth interactor.
            var popupPage = new LogoutPopupPage()
            {
                BindingContext = new LogoutPopupPageViewModel(
                    NavigationService,
                    _userDialogs,
                    _popupNavigation,
                    _authInteractor)

            };
            await _popupNavigation.PushAsync(popupPage);
        }

        protected override async Task OnLogoutToLoginPage()
        {
            // Absolute navigation resets the navigation stack, so the user cannot go back from the
            // login page into the events list.
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
        public void surveyPopUp(Domain.Model.Domain.Survey survey)
        {
            NavigationParameters parameters;
            // The survey popup is opened only when the app was not opened from a notification, and
            // the page is told it was opened from the events page.
            if (!Constants.IsComeFromNotification)
            {
                parameters = new NavigationParameters
                    {
                        { "Survey", survey },
                        { "IsComeFromEvent", true },
                    };
                Device.BeginInvokeOnMainThread(async () => await NavigationService.NavigateAsync("SurveyPopupPage", parameters));

                Constants.IsComeFromNotification = false;
            }
        }
    }

}
