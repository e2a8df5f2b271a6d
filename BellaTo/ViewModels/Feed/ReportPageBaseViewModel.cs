/*
 * Shared base for the page where a user reports a post. It loads a paged list of complaint reasons
 * from the feed interactor, appends a local "Other" entry, lets the user pick one reason and sends
 * a ComplaintModel for the post received through navigation. Loading runs through OnRetry or
 * OnRefresh. Both clear the choice with SetDefaultValue and call Init, which starts again at
 * offset zero and builds the collection in OnSuccessInit. Failures go to OnInitError, which either
 * keeps a loaded list and only toasts, or switches to the error state when nothing is shown.
 */
using Acr.UserDialogs;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Exceptions;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.ViewModels.Feed
{
    public abstract class ReportPageBaseViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<Complaint> _complaints;
        private Post _post;
        private string _otherReason;
        private bool _isWorking;
        private bool _isRefreshing;
        private bool _isOtherChoosen;
        private bool _isItemChoosen;
        /// <summary>
        /// Read by OnCanLoadMore; Init resets it to true, and each load-more sets it from whether
        /// that page had any items.
        /// </summary>
        private bool _canLoadMore;
        /// <summary>
        /// Offset of the last requested page, moving in steps of 15 to match the page size passed
        /// to GetComplaints.
        /// </summary>
        private int _skip;

        protected readonly IFeedInteractor _feedInteractor;
        protected readonly IPopupNavigation _popupNavigation;
        protected readonly IAuthInteractor _authInteractor;

        protected ReportPageBaseViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IFeedInteractor feedInteractor,
            IAuthInteractor authInteractor,
            IPopupNavigation popupNavigation) : base(navigationService, userDialogs)
        {
            _feedInteractor = feedInteractor;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            // The first load is queued on the UI thread from the constructor, so the list can
            // arrive before or after OnNavigatedTo sets Post.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await OnRetry());
            Title = "Report";
        }

        #region -- Commands --
        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRefresh());

        public ICommand SendReportCommand => new DelegateCommand(async () => await OnSendReport());

        public ICommand ChooseReasonCommand => new DelegateCommand<Complaint>((c) =>
        {
            OnChooseReason(c);
        });
        #endregion

        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressButton = true;
            // Post is replaced only when the parameter is present, so returning to this page
            // without it keeps the post already set.
            if (parameters["post"] != null)
            {
                Post = (Post)parameters["post"];
            }
        }
        #endregion

        #region -- Public properties --
        public InfiniteScrollCollection<Complaint> Complaints
        {
            get => _complaints;
            set => SetProperty(ref _complaints, value);
        }

        public Post Post
        {
            get => _post;
            set => SetProperty(ref _post, value);
        }

        public string OtherReason
        {
            get => _otherReason;
            set => SetProperty(ref _otherReason, value);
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

        public bool IsOtherChoosen
        {
            get => _isOtherChoosen;
            set => SetProperty(ref _isOtherChoosen, value);
        }

        public bool IsItemChoosen
        {
            get => _isItemChoosen;
            set => SetProperty(ref _isItemChoosen, value);
        }
        #endregion

        #region -- Private helpers --
        /// <summary>
        /// Selection is exclusive: every item is cleared before the tapped one is marked. "Other"
        /// is recognised by its Reason text, matching the entry OnSuccessInit adds, and that
        /// decides whether the free-text field applies.
        /// </summary>
        private void OnChooseReason(Complaint c)
        {
            IsItemChoosen = true;
            foreach (var item in Complaints)
            {
                item.IsChoosen = false;
            }
            c.IsChoosen = true;
            RaisePropertyChanged("IsChoosen");

            if (c.Reason == "Other")
            {
                IsOtherChoosen = true;
            }
            else
            {
                IsOtherChoosen = false;
            }
        }

        private async Task OnSendReport()
        {
            // CanPressButton blocks a second submission while one is in flight; the finally block
            // turns it back on.
            if (CanPressButton)
            {
                // Choosing "Other" without typing any text returns silently, before the loading
                // overlay appears, so nothing needs undoing.
                if (string.IsNullOrWhiteSpace(OtherReason) && IsOtherChoosen)
                    return;

                try
                {
                    CanPressButton = false;
                    _userDialogs.ShowLoading();

                    // Null if no reason is chosen, which would fail below when reading its Id
                    // unless "Other" is chosen.
                    var chosenItem = Complaints.FirstOrDefault((item) => item.IsChoosen == true);

                    // The chosen item decides: "Other" sends the typed text, any other reason its
                    // ReasonId, so exactly one of the two is set.
                    var model = new ComplaintModel
                    {
                        ContentId = Post.Id,
                        ReasonId = IsOtherChoosen ? null : chosenItem.Id,
                        OtherReason = IsOtherChoosen ? OtherReason : null
                    };

                    var response = await _feedInteractor.ReportPost(model);
                    _userDialogs.HideLoading();

                    if (response.IsSuccessful)
                    {
                        await _userDialogs.AlertAsync("We use spam reports to ensure everyone is following community guidelines.", "Thanks for reporting this post", "OK");
                        // "isRefreshPage" is the key SocialFeedPageBaseViewModel.OnNavigatedTo
                        // checks to reload its posts after this page closes.
                        var navigationParameters = new NavigationParameters
                                {
                                    { "isRefreshPage", true }
                                };
                        await NavigationService.GoBackAsync(navigationParameters);
                    }

                    // A failed response keeps the user on the page with a toast, so the report can
                    // be sent again.
                    if (!response.IsSuccessful)
                    {
                        _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                    }
                }
                catch (BellaToException ex)
                {
                    // Domain exceptions go to the shared HandleExceptions; the generic catch below
                    // shows the message in an alert instead.
                    _userDialogs.HideLoading();
                    await HandleExceptions(ex);
                }
                catch (Exception ex)
                {
                    _userDialogs.HideLoading();
                    await _userDialogs.AlertAsync(GetErrorText(ex.Message));
                }
                finally
                {
                    _userDialogs.HideLoading();
                    CanPressButton = true;
                }
            }
        }

        protected override async Task OnRetry()
        {
            // The loading state is shown and any previous choice and typed reason cleared before
            // the list is fetched again.
            State = States.Loading;
            SetDefaultValue();
            await Init();
        }

        private async Task Init()
        {
            // Every load restarts from the first page; without resetting _skip, a reload would
            // continue from the offset the previous list had reached.
            _skip = 0;
            _canLoadMore = true;

            try
            {
                // First page: offset 0, 15 items.
                var response = await _feedInteractor.GetComplaints(_skip, 15);

                if (response.IsSuccessful)
                {
                    await OnSuccessInit(response.Data);
                }
                else
                {
                    OnInitError(GetErrorText(response.ErrorMessage));
                }
            }
            catch (BellaToException ex)
            {
                await HandleExceptions(ex);
            }
            catch (Exception ex)
            {
                OnInitError(GetErrorText(ex.Message));
            }
        }

        private async Task OnSuccessInit(IEnumerable<Complaint> complaints)
        {
            // A null response body becomes an empty list, so the collection can still be built and
            // the empty-page loop below can take over.
            Complaints = new InfiniteScrollCollection<Complaint>(complaints ?? new List<Complaint>())
            {
                OnLoadMore = async () =>
                {
                    // Each call advances one page before fetching: the first load-more asks for
                    // offset 15, the next for 30.
                    _skip += 15;
                    var response = await _feedInteractor.GetComplaints(_skip, 15);
                    // Paging stops when the server returns null data or an empty page.
                    _canLoadMore = response.Data?.Any() == true;
                    // Once "Other" is listed, it moves below the new reasons so it stays last.
                    var other = Complaints.FirstOrDefault(item => item.Id == null);
                    // When "Other" is not listed yet, or this page ended paging, the data is
                    // returned unchanged.
                    if (other == null || !_canLoadMore)
                        return response.Data;
                    Complaints.Remove(other);
                    return response.Data.Append(other);
                },
                OnCanLoadMore = () => _canLoadMore
            };

            // An empty first page fetches the next one; paging ends there unless it holds
            // reasons.
            while (!Complaints.Any() && Complaints.CanLoadMore)
            {
                await Complaints.LoadMoreAsync();
            }

            // Its Id stays unset, which is how OnLoadMore finds it; its Reason text is what
            // OnChooseReason matches.
            var otherItem = new Complaint
            {
                Reason = "Other"
            };
            // "Other" is added after the first load, and later pages are put before it, so it sits
            // at the end and Count is at least 1; the NoData state below is therefore never
            // reached.
            Complaints.Add(otherItem);

            State = Complaints.Count > 0 ? States.Normal : States.NoData;
        }

        private void OnInitError(string errorMessage)
        {
            // A list already on screen is kept and the error is only toasted; with no items, the
            // page switches to the error view showing the message.
            if (Complaints?.Any() == true)
            {
                _userDialogs.Toast(errorMessage, TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                State = States.Normal;
            }
            else
            {
                Error = errorMessage;
                State = States.Error;
            }
        }

        /// <summary>
        /// Same reload path as OnRetry, plus the pull-to-refresh indicator; finally clears the
        /// indicator even if the load throws.
        /// </summary>
        private async Task OnRefresh()
        {
            try
            {
                State = States.Loading;
                SetDefaultValue();
                IsRefreshing = true;
                await Init();
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Clears the typed reason and both choice flags. The items' own IsChoosen values are left
        /// as they are, and a successful load replaces the list.
        /// </summary>
        protected void SetDefaultValue()
        {
            OtherReason = string.Empty;
            IsOtherChoosen = false;
            IsItemChoosen = false;
        }
        #endregion
    }
}
