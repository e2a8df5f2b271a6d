/*
 * A screen model for writing a new post or editing one, with text and an optional photo.
 * OnNavigatedTo takes the profile and, in edit mode, prefills the text and the existing image
 * path. OnPost checks that there is something to send, shows a loading dialog, and uploads the
 * text with the picked file's stream, or the text alone. On success it goes back with a refresh
 * flag; on failure it shows a toast. CanPressButton blocks a second post while one is running, and
 * the finally block always restores it.
 */
using Acr.UserDialogs;
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Exceptions;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Common;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.ViewModels.Feed
{
    /// <summary>
    /// Base for creating or editing a post with optional text and photo.
    /// </summary>
    public abstract class UploadPostPageBaseViewModel : ViewModelBase
    {
        private Profile _profile;
        private string _text;
        /// <summary>
        /// ImagePath is what the screen shows, including an edited post's existing image, while
        /// _mediaFile holds a newly picked file; only the picked file's stream is uploaded.
        /// </summary>
        private string _imagePath;
        private MediaFile _mediaFile;
        /// <summary>
        /// Holds the result of the latest OnPost call; both upload branches assign it before it is
        /// read.
        /// </summary>
        private Response<Post> response;

        protected readonly IAccountInteractor _accountInteractor;
        protected readonly IFeedInteractor _feedInteractor;

        protected UploadPostPageBaseViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IAccountInteractor accountInteractor,
            IFeedInteractor feedInteractor) : base(navigationService, userDialogs)
        {
            _accountInteractor = accountInteractor;
            _feedInteractor = feedInteractor;

            // The handler is added here and never removed in this class.
            _accountInteractor.ProfileUpdated += ProfileUpdated;
            Title = "Upload Feed";
        }

        #region -- Commands --
        public ICommand PostCommand => new DelegateCommand(async () => await OnPost());

        public ICommand DeleteImageCommand => new DelegateCommand(() => OnDeleteImage());
        #endregion

        #region -- Overrides --
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Resetting this on each arrival lets the screen post again after an earlier attempt
            // left it disabled.
            CanPressButton = true;
            // A "post" parameter switches the screen to edit mode and prefills text and the
            // existing image path.
            if (parameters["profile"] != null)
            {
                Profile = (Profile)parameters["profile"];
            }
            if (parameters["post"] != null)
            {
                var post = (Post)parameters["post"];

                Title = "Edit Post";
                Text = post.Text;
                ImagePath = post.ImagePath;
            }
        }
        #endregion

        #region -- Public properties --
        public Profile Profile
        {
            get => _profile;
            set => SetProperty(ref _profile, value);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public string ImagePath
        {
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }

        public MediaFile MediaFile
        {
            get => _mediaFile;
            set => SetProperty(ref _mediaFile, value);
        }
        #endregion

        #region -- Private helpers --
        private async Task OnPost()
        {
            // When a post is already in flight, the tap is ignored without any message.
            if (CanPressButton)
            {
                // A post needs text or an image: blank text with no new file and no existing path
                // is ignored.
                if ((string.IsNullOrEmpty(Text) || string.IsNullOrWhiteSpace(Text)) && (MediaFile == null && string.IsNullOrEmpty(ImagePath)))
                    return;

                // For example, Text "  " with no MediaFile and an empty ImagePath returned above,
                // while the same text with an ImagePath kept from edit mode reaches this point.
                try
                {
                    CanPressButton = false;
                    _userDialogs.ShowLoading();

                    if (MediaFile != null)
                    {
                        // The stream is disposed as soon as the upload call completes.
                        using (var mediaStream = MediaFile?.GetStream())
                        {
                            // When only a photo is posted, Text may be null or blank and is passed
                            // as it is.
                            response = await _feedInteractor.Post(Text, mediaStream);
                        }
                    }
                    else
                    {
                        // Without a new file only the text is sent, even when ImagePath holds an
                        // existing image.
                        response = await _feedInteractor.Post(Text, null);
                    }

                    // The loading dialog is hidden before navigating back or showing the toast.
                    _userDialogs.HideLoading();

                    if (response.IsSuccessful)
                    {
                        // Tells the feed to reload after a successful post.
                        var navigationParameters = new NavigationParameters
                        {
                            { "isRefreshPage", true }
                        };
                        // The screen only closes on success; on failure it stays open with its
                        // text and image, so the user can try again.
                        await NavigationService.GoBackAsync(navigationParameters);
                    }

                    if (!response.IsSuccessful)
                    {
                        _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Utils.Constants.ToastExistTime));
                    }
                }
                catch (BellaToException ex)
                {
                    // App-specific errors go to the base class's HandleExceptions, while any other
                    // exception shows its message in an alert.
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
                    // This runs after success, failure and both catches, so the button is always
                    // enabled again.
                    _userDialogs.HideLoading();
                    CanPressButton = true;
                }
            }
        }

        private void OnDeleteImage()
        {
            // Clears both the shown path and any picked file so neither is uploaded.
            ImagePath = string.Empty;
            MediaFile = null;
        }

        private void ProfileUpdated(object sender, Profile profile)
        {
            // Replaces the shown profile with the one the account interactor reports, and
            // SetProperty raises the change notification.
            Profile = profile;
            Profile.ImagePath = profile.ImagePath;
        }
        #endregion
    }
}
