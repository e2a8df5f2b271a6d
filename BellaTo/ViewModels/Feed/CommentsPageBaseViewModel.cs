/*
 * Loads, pages and extends the comment list of one post. Navigation supplies the post under the
 * "post" key and starts OnRetry on a background task. Init resets the paging offset and fetches
 * the first 15 comments. OnSuccessInit wraps them in an InfiniteScrollCollection whose OnLoadMore
 * closure advances _skip and fetches further pages of 15. OnRefresh and a successful OnSend both
 * rebuild the list through Init. OnNewComment, subscribed to the real-time manager in the
 * constructor, inserts pushed comments at the top, and a failure either toasts over existing
 * comments or moves the page to the Error state.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.Utils.Managers.Abstract;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System.Windows.Input;
using BellaTo.Controls.StateManager;

namespace BellaTo.ViewModels.Feed
{
    /// <summary>
    /// Abstract, so a concrete page view model derives from it to get the comment loading, paging,
    /// sending and live updates below.
    /// </summary>
    public abstract class CommentsPageBaseViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<Comment> _comments;
        private Post _post;
        private string _text;
        private bool _isWorking;
        private bool _isRefreshing;
        /// <summary>
        /// Init sets this to true and each OnLoadMore call updates it. OnCanLoadMore hands it to
        /// the collection, so scrolling stops fetching once a page comes back null or empty.
        /// </summary>
        private bool _canLoadMore;
        /// <summary>
        /// Offset of the last requested page. Init resets it to 0 and each OnLoadMore adds 15
        /// before fetching, so the second page asks for skip 15 and the third for skip 30.
        /// </summary>
        private int _skip;
        protected readonly IFeedInteractor _feedInteractor;
        protected readonly IRealTimeManager _realTimeManager;
        protected readonly IPopupNavigation _popupNavigation;
        protected readonly IAuthInteractor _authInteractor;

        protected CommentsPageBaseViewModel(INavigationService navigationService,
                                         IUserDialogs userDialogs,
                                         IFeedInteractor feedInteractor,
                                         IRealTimeManager realTimeManager,
                                         IAuthInteractor authInteractor,
                                         IPopupNavigation popupNavigation)
                                         : base(navigationService, userDialogs)
        {
            _feedInteractor = feedInteractor;
            _realTimeManager = realTimeManager;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            // The checks on Post and Comments in OnNewComment let it run safely when the event
            // fires before navigation has supplied a post or before the first load has built the
            // list.
            _realTimeManager.NewComment += OnNewComment;

            Title = "Comments";
        }

        #region -- Public properties --

        /// <summary>
        /// Each read builds a new DelegateCommand, and the async lambda is not awaited by the
        /// command, so Execute returns before the refresh finishes.
        /// </summary>
        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRefresh());

        public ICommand SendCommand => new DelegateCommand(async () => await OnSend());

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressButton = true;

            if (parameters["post"] != null)
            {
                Post = (Post)parameters["post"];
                // Not awaited, so OnNavigatedTo returns at once while OnRetry sets Loading and
                // runs the first load. Without a "post" parameter nothing is loaded and Post keeps
                // its previous value.
                Task.Run(async () => await OnRetry());
            }
        }

        public InfiniteScrollCollection<Comment> Comments
        {
            get => _comments;
            set => SetProperty(ref _comments, value);
        }
        
        public Post Post
        {
            get => _post;
            set => SetProperty(ref _post, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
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

        /// <summary>
        /// OnSend also calls this after a successful send, so the whole list is fetched again from
        /// offset 0 rather than appended to.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = States.Loading;

            await Init();
        }

        #endregion

        #region -- private helpers --

        /// <summary>
        /// OnRetry, OnRefresh and OnSend all go through here. A successful first page goes to
        /// OnSuccessInit. An unsuccessful result or a general exception goes to OnInitError with
        /// text from GetErrorText, and a BellaToException is passed to HandleExceptions instead.
        /// </summary>
        private async Task Init()
        {
            // Resetting before the request means a reload starts again at offset 0 and turns
            // paging back on, even after an earlier empty page ended it.
            _skip = 0;
            _canLoadMore = true;

            try
            {
                var result = await _feedInteractor.GetComments(Post.Id, _skip, 15);
                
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

        private async Task OnSuccessInit(System.Collections.Generic.IEnumerable<Comment> comments)
        {
            // A null first page becomes an empty list, so the collection always exists and the
            // loop below can test it.
            Comments = new InfiniteScrollCollection<Comment>(comments ?? new System.Collections.Generic.List<Comment>())
            {
                OnLoadMore = async () =>
                {
                    // The offset moves before the call is made, so it has already advanced even if
                    // the request then throws.
                    _skip += 15;

                    var response = await _feedInteractor.GetComments(Post.Id, _skip, 15);

                    // Paging stops when the server returns no list or an empty one.
                    _canLoadMore = response.Data?.Any() == true;

                    // Whatever the server sent, including null, is handed to the collection to
                    // append.
                    return response.Data;
                },
                OnCanLoadMore = () => _canLoadMore
            };

            // If the first page was empty, the next page is fetched; paging ends there unless it
            // holds items.
            while (!Comments.Any() && Comments.CanLoadMore)
            {
                await Comments.LoadMoreAsync();
            }

            // Normal even when every fetched page was empty; this class never sets a NoData state.
            State = States.Normal;
        }

        /// <summary>
        /// If comments are already on screen, they stay visible and the message only appears as a
        /// toast. If none are shown, Error is set and the page switches to the Error state.
        /// </summary>
        private void OnInitError(string errorMessage)
        {
            if (Comments?.Any() ?? false)
            {
                _userDialogs.Toast(errorMessage, System.TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                State = States.Normal;
                return;
            }

            Error = errorMessage;
            State = States.Error;
        }

        /// <summary>
        /// IsRefreshing is cleared in finally, so the refresh indicator stops even if Init throws.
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

        /// <summary>
        /// Sends Text as a comment on the current post, then reloads the list. CanPressButton stays
        /// false until finally restores it, which blocks repeated sends. The loading dialog is
        /// hidden before any reload, toast or alert.
        /// </summary>
        private async Task OnSend()
        {
            try
            {
                CanPressButton = false;
                _userDialogs.ShowLoading();

                var model = new CommentModel
                {
                    ContentId = Post.Id,
                    Text = Text
                };

                var response = await _feedInteractor.CommentPost(model);

                _userDialogs.HideLoading();

                if (response.IsSuccessful)
                {
                    // Cleared only on success, so after a failed send the typed text remains for
                    // another try.
                    Text = string.Empty;
                    // If the real-time copy of this comment arrives after the reload, the Id check
                    // in OnNewComment keeps it from being listed twice.
                    await OnRetry();
                }
                if (!response.IsSuccessful)
                {
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage),
                        System.TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                }

            }
            catch (BellaToException e)
            {
                _userDialogs.HideLoading();
                await HandleExceptions(e);
                return;
            }
            catch (System.Exception e)
            {
                _userDialogs.HideLoading();
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
                return;
            }
            finally
            {
                _userDialogs.HideLoading();
                CanPressButton = true;
            }
        }

        public void OnNewComment(object sender, Comment newComment)
        {
            // Only comments for the post currently open are taken, once its first load has
            // built the list; a comment that arrives earlier comes with that load.
            if (Post?.Id == newComment.ContentId && Comments != null)
            {
                // Matching is by Id, so a comment already brought in by a page fetch or a reload
                // is skipped.
                if (Comments.FirstOrDefault(item => item.Id == newComment.Id) == null)
                {
                    // Index 0 puts the pushed comment at the top of the list.
                    Comments.Insert(0, newComment);
                    RaisePropertyChanged(nameof(Comments));
                }
            }
        }

        #endregion
    }
}
