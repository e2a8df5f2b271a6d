// Stand-in for Prism.Forms (not served here): IPageDialogService, shown through Xamarin.Forms' own page dialogs.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        /// <summary>Returns the text of the button chosen.</summary>
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
    }

    public class PageDialogService : IPageDialogService
    {
        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons)
        {
            return Device.InvokeOnMainThreadAsync(() =>
                Application.Current.MainPage.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons));
        }
    }
}
