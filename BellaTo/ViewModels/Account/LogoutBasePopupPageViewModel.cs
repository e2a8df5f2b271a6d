using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.ViewModels.Account
{
	/// <summary>
	/// Logout confirmation popup: accepting logs out behind a loading indicator, cancelling just
	/// closes the popup.
	/// </summary>
	public abstract class LogoutBasePopupPageViewModel : ViewModelBase
	{
		private readonly IPopupNavigation _popupNavigation;
		private readonly IAuthInteractor _authInteractor;

		protected LogoutBasePopupPageViewModel(INavigationService navigationService,
			IUserDialogs userDialogs,
			IPopupNavigation popupNavigation,
			IAuthInteractor authInteractor) : base(navigationService, userDialogs)
		{
			_popupNavigation = popupNavigation;
			_authInteractor = authInteractor;
		}

		public ICommand CancelCommand => new DelegateCommand(async () => await OnCancel());

        // A failed logout is shown as an alert, after the loading indicator is hidden and the
        // popup closed, and skips what an override does after the base logout.
        public ICommand AcceptCommand => new DelegateCommand(async () =>
        {
            try
            {
                await OnAccept();
            }
            catch (System.Exception e)
            {
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
            }
        });

        protected virtual async Task OnAccept()
		{
			_userDialogs.ShowLoading();
			// The popup closes only after logout finishes, and also when Logout throws.
			try
			{
				await _authInteractor.Logout(true);
			}
			finally
			{
				_userDialogs.HideLoading();
				await _popupNavigation.PopAsync(true);
			}
		}

		#region -- Private helpers --

		private async Task OnCancel()
		{
			await _popupNavigation.PopAsync(true);
		}

		#endregion
	}
}
