/*
 * Lets the user turn notifications on or off. IsEnableNotifications is the bound switch state, and
 * _isnotificationTurnOn is the last state the interactor confirmed. Each command does nothing
 * while the two agree. Otherwise it calls the interactor and then either records the new state or
 * puts the switch back.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;
using Prism.Commands;
using Prism.Navigation;

namespace BellaTo.ViewModels.Account
{
	public class NotificationsSettingsPageBaseViewModel : ViewModelBase
	{
		protected readonly INotificationsInteractor _notificationsInteractor;

		private bool _isEnableNotifications;
		/// <summary>
		/// Last confirmed state. It is set from the stored state on navigation and updated only
		/// after a successful call.
		/// </summary>
		private bool _isnotificationTurnOn;

		protected NotificationsSettingsPageBaseViewModel(INavigationService navigationService,
			IUserDialogs userDialogs, INotificationsInteractor notificationsInteractor) : base(navigationService, userDialogs)
		{
			_notificationsInteractor = notificationsInteractor;
			Title = "Notifications";
		}

		public ICommand EnableNotificationsCommand => new DelegateCommand(async () => await OnEnableNotifications());

		public ICommand DisableNotificationsCommand => new DelegateCommand(async () => await OnDisableNotifications());

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			// Reads the stored state each time the page is shown, so both flags agree and neither
			// command calls the interactor until the switch changes.
			IsEnableNotifications = _notificationsInteractor.GetNotificationState() == NotificationStateEnum.Enable;
			_isnotificationTurnOn = IsEnableNotifications;
		}

		public bool IsEnableNotifications
		{
			get => _isEnableNotifications;
			set
			{
				SetProperty(ref _isEnableNotifications, value);
			}
		}

		#region -- Private helpers --

		private async Task OnEnableNotifications()
		{
			try
			{
				// Returns without a request when the switch equals the confirmed state, such as
				// after a failed call has put it back.
				if (IsEnableNotifications == _isnotificationTurnOn)
				{
					return;
				}

				_userDialogs.ShowLoading();

				var response = await _notificationsInteractor.EnableNotifications();

				_userDialogs.HideLoading();

				if (response.Data)
				{
					_userDialogs.Toast(Constants.NotificationTurnOnSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
					_isnotificationTurnOn = IsEnableNotifications;
					return;
				}

				_userDialogs.Toast(GetErrorText(response.ErrorMessage) ?? Constants.SmthWentWrong, TimeSpan.FromSeconds(Constants.ToastExistTime));
				// When Data is false, the switch reverts to the confirmed state, and the toast
				// falls back to a generic text if GetErrorText returns null.
				IsEnableNotifications = _isnotificationTurnOn;
			}
			catch (BellaToException ex)
			{
				// Any exception also reverts the switch. There is no finally block here, so each
				// catch hides the loading indicator itself.
				IsEnableNotifications = _isnotificationTurnOn;
				_userDialogs.HideLoading();
				await HandleExceptions(ex);
			}
			catch (Exception e)
			{
				IsEnableNotifications = _isnotificationTurnOn;
				_userDialogs.HideLoading();
				await _userDialogs.AlertAsync(GetErrorText(e.Message));
			}
		}

		/// <summary>
		/// Follows the same steps as OnEnableNotifications, except that on a false Data it reverts
		/// the switch before showing the toast.
		/// </summary>
		private async Task OnDisableNotifications()
		{
			try
			{
				if (IsEnableNotifications == _isnotificationTurnOn)
				{
					return;
				}

				_userDialogs.ShowLoading();

				var response = await _notificationsInteractor.DisableNotifications(true);

				_userDialogs.HideLoading();

				if (response.Data)
				{
					_isnotificationTurnOn = IsEnableNotifications;
					_userDialogs.Toast(Constants.NotificationTurnOffSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
					return;
				}

				IsEnableNotifications = _isnotificationTurnOn;
				_userDialogs.Toast(GetErrorText(response.ErrorMessage) ?? Constants.SmthWentWrong, TimeSpan.FromSeconds(Constants.ToastExistTime));
			}
			catch (BellaToException ex)
			{
				IsEnableNotifications = _isnotificationTurnOn;
				_userDialogs.HideLoading();
				await HandleExceptions(ex);
			}
			catch (Exception e)
			{
				IsEnableNotifications = _isnotificationTurnOn;
				_userDialogs.HideLoading();
				await _userDialogs.AlertAsync(GetErrorText(e.Message));
			}
		}

		#endregion
	}
}
