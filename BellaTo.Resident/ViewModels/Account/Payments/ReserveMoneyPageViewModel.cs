/*
 * Backs the available-credits page. Its only action, ViewCreditsCommand, navigates to the payments
 * page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Utils;
using BellaTo.Utils.Services;
using BellaTo.Resident.Utils;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;

namespace BellaTo.Resident.ViewModels.Account.Payments
{
    public class ReserveMoneyPageViewModel : ViewModelBase
    {
        #region -- Constructor --

        public ReserveMoneyPageViewModel(INavigationService navigationService, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            Title = "Available Credits";
        }

        #endregion

        #region -- Commads --

        /// <summary>
        /// The getter builds a new DelegateCommand on each read.
        /// </summary>
        public ICommand ViewCreditsCommand => new DelegateCommand(async () => await OnViewCredits());

        #endregion

        #region -- Private helpers --

        private async Task OnViewCredits()
        {
            await NavigationFlow.NavigateToPaymentsPage(NavigationService);
        }

        #endregion
    }
}
