/*
 * Drives the resident social feed. Init loads the user's profile first, then the first 15 posts
 * into an infinite-scroll collection that fetches further pages of 15 on demand. Profile is shared
 * state that the post menu and the new-post action depend on, so Init stops if the profile cannot
 * be loaded. Menu choices lead to reporting a post or deleting it (with confirmation, then a
 * reload through OnRetry), and other handlers open the likes, comments and upload pages. State
 * switches between Normal and Error to reflect each load's outcome.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Controls.StateManager;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.Utils.Managers.Abstract;
using BellaTo.ViewModels;
using BellaTo.ViewModels.Feed;
using BellaTo.Views.Logout;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.Resident.ViewModels.Feed
{
    public class SocialFeedPageViewModel : SocialFeedPageBaseViewModel
    {
        public SocialFeedPageViewModel(INavigationService navigationService, 
                                       IUserDialogs userDialogs, 
                                       IAccountInteractor accountInteractor, 
                                       IFeedInteractor feedInteractor,
                                       IRealTimeManager realTimeManager,
                                       IAuthInteractor authInteractor, IPopupNavigation popupNavigation)
            : base(navigationService, userDialogs, accountInteractor, feedInteractor, realTimeManager, authInteractor, popupNavigation)
        {
        }

        protected override async Task Init()
        {
            try
            {
                // The profile comes first because OnOpenMenu compares post creators against
                // Profile.Id and OnPostFeed passes Profile to the upload page.
                var profileResponse = await _accountInteractor.GetProfile();
                if (profileResponse.IsSuccessful)
                {
                    Profile = profileResponse.Data;
                    State = States.Normal;
                }
                else
                {
                    // A failed profile response shows the error state and returns without
                    // requesting posts.
                    Error = GetErrorText(profileResponse.ErrorMessage);
                    State = States.Error;
                    return;
                }
            }
            catch (BellaToException exception)
            {
                // An exception while loading the profile stops the method like a failed
                // response, so no posts are shown whose menu would need Profile.
                await HandleExceptions(exception);
                return;
            }
            catch (Exception exception)
            {
                // An unexpected exception both alerts the user and leaves the page in the error
                // state.
                await _userDialogs.AlertAsync(GetErrorText(exception.Message));
                Error = GetErrorText(exception.Message);
                State = States.Error;
                return;
            }
            
                // Paging restarts at offset 0 on every Init, so a repeated Init reloads the feed
                // from the top.
                _skip = 0;
                _canLoadMore = true;
            
            try
            {
                // Requests the first page: offset _skip (0 here) and a page size of 15, matching
                // the step used in OnLoadMore.
                var postsResponse = await _feedInteractor.GetPosts(false, _skip, 15);
                if (postsResponse.IsSuccessful)
                {
                    await OnSuccessInit(postsResponse.Data);
                }
                else
                {
                    // A failed posts response is handed to the base class's OnInitError.
                    OnInitError(GetErrorText(postsResponse.ErrorMessage));
                }
            }
            catch (BellaToException exception)
            {
                // Exceptions here do not set State, so it stays Normal from the profile step.
                await HandleExceptions(exception);
            }
            catch (Exception exception)
            {
                await _userDialogs.AlertAsync(GetErrorText(exception.Message));
            }
        }

        protected override async Task OnSuccessInit(System.Collections.Generic.IEnumerable<Post> posts)
        {
            // A null Data becomes an empty list, so Posts always holds a collection.
            Posts = new InfiniteScrollCollection<Domain.Model.Domain.Post>(posts ?? new System.Collections.Generic.List<Domain.Model.Domain.Post>())
            {
                OnLoadMore = async () =>
                {
                    // The offset advances before each request: the first load-more asks for offset
                    // 15, the next for 30, and so on.
                    _skip += 15;

                    var postsResponse = await _feedInteractor.GetPosts(false, _skip, 15);

                    // Loading stops when the response carries no data or an empty page.
                    _canLoadMore = postsResponse.Data?.Any() == true;
                    return postsResponse.Data;
                },
                OnCanLoadMore = () => _canLoadMore
            };

            // An empty first page fetches the next one; loading stops there unless it holds
            // posts.
            while (!Posts.Any() && Posts.CanLoadMore)
            {
                // Example: if the first page is empty and offset 15 returns 3 posts, the loop ends
                // holding those 3; if offset 15 is empty too, _canLoadMore turns false and the
                // loop ends with none.
                await Posts.LoadMoreAsync();
            }

            // Normal is set only after the empty-page loop finishes.
            State = States.Normal;
        }

        protected override async Task OnOpenMenu(Post p)
        {
            string action;
            
            // p.Creator and Profile must both be set here; own posts offer only "Delete", other
            // users' posts only "Report Post".
            if (p.Creator.Id == Profile.Id)
            {
                //Construct popup menu
                action = await _userDialogs.ActionSheetAsync(title: null, cancel: "Cancel", destructive: null, cancelToken: null,
                new[]
                {
                    "Delete"
                });
            }
            else
            {
                //Construct popup menu
                action = await _userDialogs.ActionSheetAsync(title: null, cancel: "Cancel", destructive: null, cancelToken: null,
                new[]
                {
                    "Report Post"
                });
            }
              


            // Choosing "Cancel" or dismissing the sheet matches none of these checks, so nothing
            // happens.
            if(action == "Report Post")
            {
                var param = new NavigationParameters() { { "post", p } };
                await NavigationFlow.NavigateToReportPage(NavigationService, param);
            }
            if (action == "Edit Post")
            {
                var param = new NavigationParameters() { { "post", p }, { "profile", Profile } };
                await NavigationFlow.NavigateToUploadPostPage(NavigationService, param);
            }
            if (action == "Delete")
            {
                //Delete post call.
                if (await _userDialogs.ConfirmAsync("Are you sure you want to delete this post?", "Delete Post", "Delete", "Cancel"))
                {
                    try
                    {
                        //Loading
                        CanPressButton = false;
                        // CanPressButton stays false until the finally block restores it, which
                        // covers both the delete and the reload that follows.
                        _userDialogs.ShowLoading();

                        //Delete post
                        var response = await _feedInteractor.DeletePost(p.Id);

                        //Hide loading
                        _userDialogs.HideLoading();

                        // the below logic helps to refresh UI for any post change
                        if (response.IsSuccessful)
                        {
                            // After a successful delete the feed is reloaded through OnRetry
                            // rather than removing the post from Posts locally.
                            await OnRetry();
                        }

                        // A failed delete keeps the post in the list and shows the server's error
                        // text as a toast.
                        if (!response.IsSuccessful)
                        {
                            // Display error
                            _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
                        }
                    }
                    catch (BellaToException ex)
                    {
                        _userDialogs.HideLoading();

                        //Error
                        await HandleExceptions(ex);
                    }
                    catch (Exception ex)
                    {
                        _userDialogs.HideLoading();

                        //Display error alert
                        await _userDialogs.AlertAsync(GetErrorText(ex.Message));
                    }
                    finally
                    {
                        _userDialogs.HideLoading();
                        // Runs on every path, including exceptions, so the buttons are always
                        // re-enabled.
                        CanPressButton = true;
                    }
                }
            }

        }

        protected override async Task OnLikes(Post p)
        {
            // The likes page opens only when the post has at least one like; with zero likes the
            // tap does nothing.
            if (p.Counts.Likes > 0)
            {
                var param = new NavigationParameters() { { "post", p } };
                await NavigationFlow.NavigateToLikesPage(NavigationService, param);
            }
        }

        protected override async Task OnComments(Post p)
        {
            var param = new NavigationParameters() { { "post", p } };
            await NavigationFlow.NavigateToCommentsPage(NavigationService, param);
        }

        protected override async Task OnPostFeed()
        {
            // The upload page receives the current Profile, which Init loaded.
            var param = new NavigationParameters() { { "profile", Profile } };
            await NavigationFlow.NavigateToUploadPostPage(NavigationService, param);
        }
        protected override async Task OnReport(Post p)
        {
            var param = new NavigationParameters() { { "post", p } };
            await NavigationFlow.NavigateToReportPage(NavigationService, param);
        }

        protected override async Task OnLogOut()
        {
            var popup = new LogoutPopupPage()
            {
                BindingContext = new LogoutPopupPageViewModel(NavigationService, _userDialogs,_popupNavigation,_authInteractor)
            };
            await _popupNavigation.PushAsync(popup);
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
