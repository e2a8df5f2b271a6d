/*
 * Loads and pages the users who liked one post. The post arrives in the navigation parameters
 * under "post" and starts OnRetry on a background task. Init resets the offset and requests the
 * first 15 users. OnSuccessInit wraps them in an InfiniteScrollCollection whose OnLoadMore closure
 * fetches later pages of 15 until one comes back null or empty. OnRefresh repeats the same load
 * behind the refresh indicator, and any failure either toasts over the users already shown or
 * shows the Error state.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System.Windows.Input;
using BellaTo.Controls.StateManager;

namespace BellaTo.ViewModels.Feed
{
    public abstract class LikesPageBaseViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<UserBase> _likedUsers;
        private Post _post;
        private bool _isWorking;
        private bool _isRefreshing;
        /// <summary>
        /// Init sets this to true, and OnLoadMore sets it from whether the latest page held any
        /// users. OnCanLoadMore reads it.
        /// </summary>
        private bool _canLoadMore;
        /// <summary>
        /// Offset for GetLikedPeople. Init resets it to 0 and each OnLoadMore adds 15 first, giving
        /// 15, 30, 45 and so on.
        /// </summary>
        private int _skip;
        protected readonly IFeedInteractor _feedInteractor;
        protected readonly IPopupNavigation _popupNavigation;
        protected readonly IAuthInteractor _authInteractor;

        protected LikesPageBaseViewModel(INavigationService navigationService,
                                         IUserDialogs userDialogs,
                                         IFeedInteractor feedInteractor,
                                         IAuthInteractor authInteractor,
                                         IPopupNavigation popupNavigation)
                                         : base(navigationService, userDialogs)
        {
            _feedInteractor = feedInteractor;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            Title = "Liked";
        }

        #region -- Public properties --

        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRefresh());

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressButton = true;

            if (parameters["post"] != null)
            {
                Post = (Post)parameters["post"];
                // Not awaited, so navigation completes while the first load runs. Without a "post"
                // parameter nothing is fetched.
                Task.Run(async () => await OnRetry());
            }
        }

        public InfiniteScrollCollection<UserBase> LikedUsers
        {
            get => _likedUsers;
            set => SetProperty(ref _likedUsers, value);
        }
        
        public Post Post
        {
            get => _post;
            set => SetProperty(ref _post, value);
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

        #endregion

        #region -- Overridien Methods --

        protected override async Task OnRetry()
        {
            State = States.Loading;

            await Init();
        }

        #endregion

        #region -- private helpers --

        /// <summary>
        /// Used by OnRetry and OnRefresh. A successful result goes to OnSuccessInit, an
        /// unsuccessful one or a general exception goes to OnInitError, and a BellaToException goes
        /// to HandleExceptions.
        /// </summary>
        private async Task Init()
        {
            // Resetting before the request lets a refresh restart from offset 0 and re-enable
            // paging.
            _skip = 0;
            _canLoadMore = true;

            try
            {
                var result = await _feedInteractor.GetLikedPeople(Post.Id, _skip, 15);
                
                if (result.IsSuccessful)
                {
                    await OnSuccessInit(result.Data);
                    return;
                }

                OnInitError(GetErrorText(result.ErrorMessage));
            }
            catch (BellaToException exception)
            {
                await HandleExceptions(exception);
            }
            catch (System.Exception ex)
            {
                OnInitError(GetErrorText(ex.Message));
            }
        }

        private async Task OnSuccessInit(System.Collections.Generic.IEnumerable<UserBase> users)
        {
            // A null first page becomes an empty list, so the collection is always created.
            LikedUsers = new InfiniteScrollCollection<UserBase>(users ?? new System.Collections.Generic.List<UserBase>())
            {
                OnLoadMore = async () =>
                {
                    // Advanced before the request is made, so the offset has already moved if the
                    // call throws.
                    _skip += 15;

                    var response = await _feedInteractor.GetLikedPeople(Post.Id, _skip, 15);

                    // A null or empty list stops paging.
                    _canLoadMore = response.Data?.Any() == true;

                    return response.Data;
                },
                OnCanLoadMore = () => _canLoadMore
            };

            // An empty first page fetches the next one; paging ends there unless it holds users.
            while (!LikedUsers.Any() && LikedUsers.CanLoadMore)
            {
                await LikedUsers.LoadMoreAsync();
            }

            // If the first page and the extra fetch were both empty, the page shows NoData rather
            // than an empty Normal list.
            State = LikedUsers.Count > 0 ? States.Normal : States.NoData;
        }

        /// <summary>
        /// With users already listed, the error only appears as a toast and they stay visible. With
        /// none listed, the page moves to Error with the message.
        /// </summary>
        private void OnInitError(string errorMessage)
        {
            if (LikedUsers?.Any() ?? false)
            {
                _userDialogs.Toast(errorMessage, System.TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                State = States.Normal;
                return;
            }

            Error = errorMessage;
            State = States.Error;
        }

        /// <summary>
        /// The finally block clears IsRefreshing even if Init throws.
        /// </summary>
        private async Task OnRefresh()
        {
            try
            {
                State = States.Loading;

                IsRefreshing = true;

                await Init();
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        #endregion
    }
}
