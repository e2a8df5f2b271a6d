/*
 * Sends free-text feedback through the account interactor. Typing into Feedback enables the send
 * command only for text that is not blank. A successful send clears the text, which disables the
 * command again, and failures are reported by toast or alert.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using Prism.Commands;
using Prism.Navigation;

namespace BellaTo.ViewModels.Account
{
    public abstract class FeedbackBasePageViewModel : ViewModelBase
    {
        private string _feedback;
        private bool _canSendFeedback;

        private readonly IAccountInteractor _accountInteractor;

        protected FeedbackBasePageViewModel(INavigationService navigationService,
            IAccountInteractor accountInteractor, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            _accountInteractor = accountInteractor;
            Title = "Feedback";
        }

        /// <summary>
        /// ObservesCanExecute re-evaluates the command whenever CanSendFeedback raises a change, so
        /// the view's button follows the text.
        /// </summary>
        public ICommand SendFeedbackCommand =>
            new DelegateCommand(async () => await OnSendFeedback()).ObservesCanExecute(() => CanSendFeedback);

        public string Feedback
        {
            get => _feedback;
            set
            {
                SetProperty(ref _feedback, value);
                // Whitespace-only text counts as empty; for example, "   " leaves the command
                // disabled.
                CanSendFeedback = !string.IsNullOrWhiteSpace(value);
			}
        }

        public bool CanSendFeedback
        {
            get => _canSendFeedback;
            set
            {
                SetProperty(ref _canSendFeedback, value);
            }
        }

        #region -- Private helpers --

        private async Task OnSendFeedback()
        {
            try
            {
				_userDialogs.ShowLoading();

				var response = await _accountInteractor.SendFeedback(Feedback);

				_userDialogs.HideLoading();

                // Only Data is checked. When Data is false, GetErrorText of the response's error
                // is shown as a toast and the text is kept for another try.
                if (response.Data)
                {
					_userDialogs.Toast(Constants.SuccessfullySentFeedback, TimeSpan.FromSeconds(Constants.ToastExistTime));
					Feedback = string.Empty;
                    return;
                }

				_userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));
            }
            catch (BellaToException ex)
            {
                _userDialogs.HideLoading();
                await HandleExceptions(ex);
            }
            catch (Exception e)
            {
				_userDialogs.HideLoading();
				await _userDialogs.AlertAsync(GetErrorText(e.Message));
            }
            finally
            {
				// HideLoading runs on every exit, in addition to the explicit calls after the
				// request and in the catch blocks.
				_userDialogs.HideLoading();
			}
		}

		#endregion
	}
}
