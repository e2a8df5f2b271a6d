// Stands in for Acr.UserDialogs' IUserDialogs: the dialog calls the app makes.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        Task AlertAsync(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons);
        void ShowLoading();
        void HideLoading();
        /// <summary>
        /// Returns void here, while the library's Toast returns an IDisposable that dismisses the
        /// toast.
        /// </summary>
        void Toast(string title, TimeSpan dismissTimer);
    }
}
