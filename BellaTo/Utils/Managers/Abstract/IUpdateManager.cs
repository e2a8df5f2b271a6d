/*
 * Version checking and an update popup, both awaited.
 */
using System.Threading.Tasks;

namespace BellaTo.Utils.Managers.Abstract
{
    public interface IUpdateManager
    {
        Task CheckVersion();

        Task ShowPopup();
    }
}
