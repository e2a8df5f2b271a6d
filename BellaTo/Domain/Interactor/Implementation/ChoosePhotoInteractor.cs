/*
 * Lets the user pick a photo from the library or take one with the camera through an action sheet,
 * asking for the permissions each path needs on the current platform first. It returns null
 * whenever the user cancels or a permission is refused, so callers must allow for a missing file.
 */
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Managers.Abstract;
using Plugin.Media.Abstractions;
using Prism.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class ChoosePhotoInteractor : IChoosePhotoInteractor
    {
        private readonly IPermissionsManager _permissionsManager;
        private readonly IMedia _mediaService;
        private readonly IPageDialogService _pageDialogService;

        public ChoosePhotoInteractor(IPageDialogService pageDialogService, IMedia mediaService, IPermissionsManager permissionsManager)
        {
            _pageDialogService = pageDialogService;
            _mediaService = mediaService;
            _permissionsManager = permissionsManager;
        }

        public async Task<MediaFile> ChoosePhoto()
        {
            // The result is compared with the same literal texts below, so a button label changed
            // here must be changed in those checks too.
            var buttonTaped = await _pageDialogService.DisplayActionSheetAsync(null, "Cancel", null, "Pick photo", "Take photo");

            // Runs after the sheet closes whatever was tapped, Cancel included.
            await _mediaService.Initialize();

            MediaFile mediaFile = null;

            if (buttonTaped == "Pick photo")
            {
                // On iOS the photo library permission is asked, and on every other platform
                // storage permission is asked.
                var isAllow = Device.RuntimePlatform != Device.iOS ? await _permissionsManager.AskingForStoragePermission() : await _permissionsManager.AskingForPhotosPermission();

                if (isAllow)
                {
                    var options = new PickMediaOptions();
                    options.CompressionQuality = 100;
                    options.PhotoSize = PhotoSize.Medium;
                    mediaFile = await _mediaService.PickPhotoAsync(options);
                }
            }
            else if (buttonTaped == "Take photo")
            {
                // Only Android asks for storage before taking a photo; other platforms go straight
                // to the camera permission, which is requested only once storage is granted.
                var isAllow = Device.RuntimePlatform != Device.Android ? true : await _permissionsManager.AskingForStoragePermission();

                if (isAllow)
                {
                    if (await _permissionsManager.AskingForCameraPermission())
                    {
                        var options = new StoreCameraMediaOptions();
                        options.CompressionQuality = 100;
                        options.PhotoSize = PhotoSize.Medium;
                        // Directory and Name fix where the captured photo is stored, and
                        // PhotoSize.Medium with quality 100 match the pick path so both sources
                        // give images alike.
                        options.Directory = "Photo";
                        options.Name = "ProfilePhoto.jpg";
                        mediaFile = await _mediaService.TakePhotoAsync(options);
                    }
                }

            }

            return mediaFile;
        }
    }
}
