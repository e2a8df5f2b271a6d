/*
 * A synchronous push-permission check that returns a bool, unlike the awaited requests of
 * IPermissionsManager.
 */
using BellaTo.Utils.Helpers.Abstract;

namespace BellaTo.Utils.Helpers.Abstract
{
    public interface IPermissionHelper
    {
        bool CheckPushPermission();
    }
}
