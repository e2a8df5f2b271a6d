/*
 * Awaited permission requests for photos, storage, camera and push notifications, each reporting
 * its outcome as a bool.
 */
using System.Threading.Tasks;

namespace BellaTo.Utils.Managers.Abstract
{
    public interface IPermissionsManager
    {
        Task<bool> AskingForPhotosPermission();
        Task<bool> AskingForStoragePermission();
        Task<bool> AskingForCameraPermission();
        Task<bool> AskingForPushNotificationPermission();
    }
}
