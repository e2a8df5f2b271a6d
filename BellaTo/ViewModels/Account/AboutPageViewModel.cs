/*
 * Sets the page title to "About"; everything else, including the navigation and dialog services,
 * comes from ViewModelBase.
 */
using Acr.UserDialogs;
using Prism.Navigation;

namespace BellaTo.ViewModels.Account
{
    public class AboutPageViewModel : ViewModelBase
    {
        #region -- Constructor -- 
        public AboutPageViewModel(
            INavigationService navigationService,
            IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            Title = "About";
        }
        #endregion
    }
}
