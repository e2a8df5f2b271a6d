/*
 * Lets the user either add a card or replace the current one, choosing between the two from a
 * navigation parameter read on arrival. On confirm it checks the inputs through the base class and
 * splits the expiry text into month and year. It then packs the card fields into Stripe token
 * options and hands them to the payment interactor's attach or change call. Success shows a toast
 * and navigates back; failures end in a toast, the base exception handler or an alert.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Resident.ViewModels.Base;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.Utils.Exceptions;
using Prism.Navigation;
using Stripe;

namespace BellaTo.Resident.ViewModels.Account
{
    public class EditCreditCardPageViewModel : FillCreditCardDateBaseViewModel
    {
        private bool _isAddCreditCard;

        public EditCreditCardPageViewModel(INavigationService navigationService, IPaymentInteractor paymentInteractor, IUserDialogs userDialogs) : base(navigationService, paymentInteractor, userDialogs)
        {
            // This title is replaced in OnNavigatedTo once the add-or-change mode is known.
            Title = "Add Credit Card";
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The value is unboxed straight to bool, so a null or non-bool parameter throws here.
            // Both callers in PaymentsPageViewModel pass a bool.
            _isAddCreditCard = (bool)parameters["isAddCreditCard"];
            
            if (_isAddCreditCard)
            {
                Title = "Add Card";
                return;
            }

            Title = "Change Card";
          
        }

        protected override async Task OnConfirm()
        {
            try
            {
                if (!Validate())
                {
                    return;
                }

                _userDialogs.ShowLoading();

                // The month is the first two characters and the year is everything from index 3
                // on, which skips one separator. For example, "04/27" gives month 4 and year 27.
                // Text that is too short or not numeric throws here and is caught by the general
                // catch below.
                var expMonth = Convert.ToInt64(ExpireDate.Value.Substring(0, 2));
                
                var expYear = Convert.ToInt64(ExpireDate.Value.Substring(3));

                var optionsForToken = new TokenCreateOptions
                {
                    Card = new TokenCardOptions
                    {
                        Number = CardNumber.Value,
                        ExpMonth = expMonth.ToString(),
                        ExpYear = expYear.ToString(),
                        Cvc = CVV.Value
                    }
                };

                Response<CreditCardResponseModel> response;
                
                if(_isAddCreditCard)
                {
                    response = await _paymentInteractor.AttachCard(optionsForToken);
                }
                else
                {
                    response = await _paymentInteractor.ChangeCard(optionsForToken);
                }

                // The loading dialog is hidden here so that the toast and navigation happen
                // without it. The finally block hides it again for the paths that throw before
                // reaching this line.
                _userDialogs.HideLoading();

                if (response.IsSuccessful)
                {
                    if (_isAddCreditCard)
                    {
                        _userDialogs.Toast(Constants.CardAddedSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
                    }
                    else
                    {
                        _userDialogs.Toast(Constants.CardChangedSuccessfully, TimeSpan.FromSeconds(Constants.ToastExistTime));
                    }
                    await NavigationFlowBase.Back(NavigationService);
                }
                else
                {
                    _userDialogs.Toast(GetErrorText(response.ErrorMessage), TimeSpan.FromSeconds(Constants.ToastExistTime));    
                }
            }
            catch (BellaToException exception)
            {
                await HandleExceptions(exception);
            }
            catch (Exception ex)
            {
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
            finally
            {
                // This covers exceptions raised between ShowLoading and the normal HideLoading
                // call, such as parse errors or a failed interactor call.
                _userDialogs.HideLoading();
            }
        }

        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
