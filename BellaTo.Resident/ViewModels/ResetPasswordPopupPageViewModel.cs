/*
 * Resident-app popup shown after a reset-password request; it differs from the base only in which
 * email URL constant OpenEmailApp passes on.
 */
using Acr.UserDialogs;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.ViewModels;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Essentials;

namespace BellaTo.Resident.ViewModels
{
    public class ResetPasswordPopupPageViewModel : ResetPasswordBasePopupPageViewModel
    {
        public ResetPasswordPopupPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IPopupNavigation popupNavigation)
            : base(navigationService, userDialogs, popupNavigation)
        {
        }

        protected override void OpenEmailApp()
        {
            base.OpenEmailApp(Constants.FlamingoResidentEmailURL);
        }
    }
}
