/*
 * Base view model for the popup shown after a reset request: Accept closes the popup and then
 * navigates back, while opening the email app is left to subclasses.
 */
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils;
using BellaTo.Validations;
using BellaTo.Validations.Rules;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BellaTo.ViewModels
{
    public abstract class ResetPasswordBasePopupPageViewModel : ViewModelBase
    {
        readonly IPopupNavigation _popupNavigation;

        public ICommand AcceptCommand => new DelegateCommand(async () => await OnAccept());
        public ICommand OpenEmailAppCommand => new DelegateCommand(OpenEmailApp);

        protected abstract void OpenEmailApp();

        protected ResetPasswordBasePopupPageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs,
            IPopupNavigation popupNavigation)
            : base(navigationService, userDialogs)
        {
            _popupNavigation = popupNavigation;
        }

        protected virtual async Task OnAccept()
        {
            // The popup is removed first so the back navigation that follows acts on the page
            // underneath it.
            await _popupNavigation.PopAsync(true);
            await NavigationFlowBase.Back(NavigationService, null, false);
        }
    }
}
