/*
 * Shared base for a social feed page. It holds an infinitely scrolling list of posts and the
 * current profile, and keeps them current through three events subscribed in the constructor:
 * profile updates, new posts and new comments. Loading is left to subclasses through Init and
 * OnSuccessInit. OnRetry, OnRefresh and a return carrying "isRefreshPage" all lead to Init, and
 * subclasses can report failures through OnInitError. Likes are applied at once and rolled back
 * when the server rejects them, while likes lists, comments, posting, reporting and the post menu
 * are handed to subclass overrides.
 */
using Acr.UserDialogs;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Exceptions;
using BellaTo.Utils.Managers.Abstract;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.ViewModels.Feed
{
    public abstract class SocialFeedPageBaseViewModel : ViewModelBase
    {
        private InfiniteScrollCollection<Post> _posts;
        private Profile _profile;
        private bool _isWorking;
        private bool _isRefreshing;
        /// <summary>
        /// Not used in this class; kept protected so subclass Init and paging code can track the
        /// offset and whether more pages exist.
        /// </summary>
        protected bool _canLoadMore;
        protected int _skip;

        protected readonly IAccountInteractor _accountInteractor;
        protected readonly IFeedInteractor _feedInteractor;
        protected readonly IRealTimeManager _realTimeManager;
        protected readonly IPopupNavigation _popupNavigation;
        protected readonly IAuthInteractor _authInteractor;

        protected SocialFeedPageBaseViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IAccountInteractor accountInteractor,
            IFeedInteractor feedInteractor,
            IRealTimeManager realTimeManager,
            IAuthInteractor authInteractor,
            IPopupNavigation popupNavigation) : base(navigationService, userDialogs)
        {
            _accountInteractor = accountInteractor;
            _feedInteractor = feedInteractor;
            _realTimeManager = realTimeManager;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;

            // These subscriptions keep Profile and Posts in step with changes raised by the
            // account interactor and the real-time manager.
            _accountInteractor.ProfileUpdated += ProfileUpdated;
            _realTimeManager.NewPost += OnNewPost;
            _realTimeManager.NewComment += OnNewComment;

            CanPressButton = true;
            // State is set to Loading before the initial load starts on a worker thread, so it
            // cannot overwrite the state Init sets.
            State = States.Loading;
            // Task.Run starts the first load off the calling thread, so construction returns
            // without waiting for it.
            Task.Run(async () => await OnRetry());
            Title = "Social Feed";
        }

        #region -- Commands --
        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRefresh());

        public ICommand LikeCommand => new DelegateCommand<Post>(async (p) => await OnLike(p));

        public ICommand LikesCommand => new DelegateCommand<Post>(async (p) => await OnLikes(p));

        public ICommand CommentsCommand => new DelegateCommand<Post>(async (p) => await OnComments(p));

        public ICommand PostFeedCommand => new DelegateCommand(async () => await OnPostFeed());

        public ICommand ReportCommand => new DelegateCommand<Post>(async (p) => await OnReport(p));

        public ICommand OpenMenuCommand => new DelegateCommand<Post>(async (p) => await OnOpenMenu(p));
        #endregion

        #region -- Overrides --
        /// <summary>
        /// Declared async void to match the override, so the caller does not wait for the reload.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            CanPressButton = true;
            // Any non-null "isRefreshPage" value triggers a full reload; ReportPageBaseViewModel
            // sends it after a successful report.
            if (parameters.Count > 0 && parameters["isRefreshPage"] != null)
            {
                await OnRetry();
            }
        }
        #endregion

        #region -- Public properties --
        public InfiniteScrollCollection<Post> Posts
        {
            get => _posts;
            set => SetProperty(ref _posts, value);
        }

        public Profile Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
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

        #region -- Protected --
        protected abstract Task OnLikes(Post p);

        protected abstract Task OnComments(Post p);

        protected abstract Task OnPostFeed();

        protected abstract Task OnReport(Post p);

        protected abstract Task Init();

        protected abstract Task OnSuccessInit(IEnumerable<Post> posts);

        /// <summary>
        /// The default completes at once with no effect; OpenMenuCommand runs whatever a subclass
        /// overrides it with.
        /// </summary>
        protected virtual async Task OnOpenMenu(Post p)
        {
            await Task.FromResult(0);
        }
        #endregion

        #region -- Private helpers --
        private async Task OnLike(Post post)
        {
            try
            {
                CanPressButton = false;

                // The like state is flipped before the request so the UI reacts immediately; if
                // the server reports failure, flipping again restores both the flag and the count.
                ChangeIsLiked(post);
                var response = await _feedInteractor.ChangeLike(post);

                if (!response.IsSuccessful)
                {
                    ChangeIsLiked(post);
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                }
            }
            catch (BellaToException ex)
            {
                await HandleExceptions(ex);
            }
            catch (Exception ex)
            {
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
            finally
            {
                CanPressButton = true;
            }
        }

        /// <summary>
        /// Toggles IsLiked and moves the like count with it: a liked post with 5 likes becomes
        /// unliked with 4, and a second call makes it liked with 5 again.
        /// </summary>
        private void ChangeIsLiked(Post post)
        {
            if (post.IsLiked)
            {
                post.IsLiked = !post.IsLiked;
                post.Counts.Likes -= 1;
            }
            else
            {
                post.IsLiked = !post.IsLiked;
                post.Counts.Likes += 1;
            }
        }

        /// <summary>
        /// Unlike the report page, nothing is reset here; Init, supplied by the subclass, decides
        /// how the list is rebuilt.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = States.Loading;
            await Init();
        }

        /// <summary>
        /// Protected so subclass Init can route failures here: a loaded list stays and gets a
        /// toast, while an empty or missing one gives the error view.
        /// </summary>
        protected void OnInitError(string errorMessage)
        {
            if (Posts?.Any() == true)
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

        public void OnNewPost(object sender, Post newPost)
        {
            // A post already listed is ignored, so a repeated event for the same Id adds nothing;
            // new posts go to the top and the Posts change is raised for bindings.
            var post = Posts.FirstOrDefault(item => item.Id == newPost.Id);
            if (post == null)
            {
                Posts.Insert(0, newPost);
                RaisePropertyChanged("Posts");
            }
        }

        private void OnNewComment(object sender, Comment newComment)
        {
            // Only the count of a listed post changes; comments on posts that are not loaded are
            // ignored.
            var post = Posts.FirstOrDefault(item => item.Id == newComment.ContentId);
            if(post != null)
            {
                post.Counts.Comments +=1;
                RaisePropertyChanged("Posts");
            }
        }

        /// <summary>
        /// Replaces the shown profile with the one carried by the account interactor's
        /// ProfileUpdated event.
        /// </summary>
        private void ProfileUpdated(object sender, Profile profile)
        {
            Profile = profile;
            Profile.ImagePath = profile.ImagePath;
        }
        #endregion
    }
}
