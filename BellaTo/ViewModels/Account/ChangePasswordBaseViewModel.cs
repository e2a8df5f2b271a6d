/*
 * Drives a change-password form with three validated password fields. Its command validates the
 * fields, compares the new password with the confirmation, calls the auth interactor and shows the
 * outcome in a timed popup. CanPresButton gates the command and becomes true only after navigation
 * to the page. Every path past the guard restores CanPresButton, either directly or through
 * ShowPopup. On success the popup stays up for its full delay before the page navigates back.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Prism.Commands;
using Prism.Navigation;

namespace BellaTo.ViewModels.Account
{
    public abstract class ChangePasswordBaseViewModel : ViewModelBase
	{
		private readonly IAuthInteractor _authInteractor;

		private bool _isPopupVisible;
		private bool _canPressButton;

		public ChangePasswordBaseViewModel(INavigationService navigationService, IAuthInteractor authInteractor,
            IUserDialogs userDialogs) : base(navigationService, userDialogs)
		{
			_authInteractor = authInteractor;

			// AddValidations works on the field instances created by the initializers, which run
			// before this body. Replacing a property's object later drops its rules.
			AddValidations();

			Title = "Change Password";
			Error = string.Empty;
		}

		public ICommand ChangePasswordCommand => new DelegateCommand(async () => await OnChangePassword());

		public bool IsPopupVisible
		{
			get => _isPopupVisible;
			set
			{
				SetProperty(ref _isPopupVisible, value);
			}
		}

		public bool CanPresButton
		{
			get => _canPressButton;
			set
			{
				SetProperty(ref _canPressButton, value);
			}
		}

		#region ValidatableProperties

		private ValidatableObject<string> _oldPassword = new ValidatableObject<string>();
		public ValidatableObject<string> OldPassword
		{
			get => _oldPassword;
			set
			{
				SetProperty(ref _oldPassword, value);
			}
		}

		public ICommand ValidateOldPasswordCommand => new DelegateCommand(() => ValidateOldPassword());

		private bool ValidateOldPassword(bool setErrors = false)
		{
			return _oldPassword.Validate(setErrors);
		}

		private ValidatableObject<string> _newPassword = new ValidatableObject<string>();
		public ValidatableObject<string> NewPassword
		{
			get => _newPassword;
			set
			{
				SetProperty(ref _newPassword, value);
			}
		}

		public ICommand ValidateNewPasswordCommand => new DelegateCommand(() => ValidateNewPassword());

		private bool ValidateNewPassword(bool setErrors = false)
		{
			return _newPassword.Validate(setErrors);
		}

		private ValidatableObject<string> _confirmNewPassword = new ValidatableObject<string>();
		public ValidatableObject<string> ConfirmNewPassword
		{
			get => _confirmNewPassword;
			set
			{
				SetProperty(ref _confirmNewPassword, value);
			}
		}

		public ICommand ValidateConfirmNewPasswordCommand => new DelegateCommand(() => ValidateConfirmNewPassword());

		private bool ValidateConfirmNewPassword(bool setErrors = false)
		{
			return _confirmNewPassword.Validate(setErrors);
		}

		#endregion

		/// <summary>
		/// The button flag starts false, so the command does nothing until the page has been
		/// navigated to.
		/// </summary>
		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			CanPresButton = true;
		}

		#region -- Private helpers --

		private async Task OnChangePassword()
		{
			try
            {
				// Guards against double taps: the flag is cleared before the first await and only
				// set again when the popup closes, validation fails or the request throws.
				if (!CanPresButton)
					return;

				CanPresButton = false;

				if (!Validate())
                {
					CanPresButton = true;
					return;
				}				

				// The confirmation field has only a required rule, so its match with the new
				// password is checked here, after field validation passes.
				if (ConfirmNewPassword.Value != NewPassword.Value)
				{
					await ShowPopup(Constants.PasswordsNotMatchErrorMessage);
					return;
				}
				
				_userDialogs.ShowLoading();

				var response =
					await _authInteractor.ChangePassword(OldPassword.Value, NewPassword.Value);

				_userDialogs.HideLoading();

				// Success needs both IsSuccessful and a true Data. Anything else shows the
				// response's error text, falling back to an old-password message when GetErrorText
				// returns null.
				if (response.IsSuccessful && response.Data)
				{
					// An empty Error still shows the popup for the full delay, and only then does
					// the page go back.
					await ShowPopup(string.Empty);
					await NavigationFlowBase.Back(NavigationService, null, false);
					return;
				}

				await ShowPopup(GetErrorText(response.ErrorMessage) ?? "Old password is incorrect.");
			}
			catch (BellaToException ex)
			{
				_userDialogs.HideLoading();
				CanPresButton = true;
				await HandleExceptions(ex);
			}
			catch (System.Exception e)
			{
				_userDialogs.HideLoading();
				CanPresButton = true;
				await _userDialogs.AlertAsync(GetErrorText(e.Message));
			}
			finally
			{
				// HideLoading runs on every exit. The catch blocks also call it before alerting,
				// so the spinner is gone when the alert appears.
				_userDialogs.HideLoading();
			}
		}

		/// <summary>
		/// Holds the calling flow for three seconds with Error shown, then clears it, hides the
		/// popup and re-enables the button. Callers that await it keep the button disabled the
		/// whole time.
		/// </summary>
		private async Task ShowPopup(string error)
		{
			Error = error;
			IsPopupVisible = true;
			await Task.Delay(3000);
			Error = string.Empty;
			IsPopupVisible = false;
			CanPresButton = true;
		}

		/// <summary>
		/// Each field is validated into its own variable before the results are combined, so all
		/// three fields show their errors even when the first one fails.
		/// </summary>
		protected virtual bool Validate()
		{
			var isValidOldPassword = ValidateOldPassword(true);
			var isValidNewPassword = ValidateNewPassword(true);
			var isValidConfirmNewPassword = ValidateConfirmNewPassword(true);

			return isValidOldPassword && isValidNewPassword && isValidConfirmNewPassword;
		}

		/// <summary>
		/// The old and new passwords must be non-blank and pass PasswordRule, and the new one's
		/// rule has IsNewPassword set.
		/// </summary>
		private void AddValidations()
		{
			_oldPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = "Current password is required."
			});
			_oldPassword.Validations.Add(new PasswordRule());

			_newPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = "New password is required."
			});
			_newPassword.Validations.Add(new PasswordRule
			{
				IsNewPassword = true
			});

			_confirmNewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
			{
				ValidationMessage = "Confirm new password is required."
			});
		}

		#endregion
	}
}
