/*
 * Loads the list of concierge services through the services interactor and drives the page State
 * between Loading, Normal, NoData and Error. The constructor starts an unforced load in the
 * background. Retry and pull-to-refresh both reload with force set to true. Tapping a service
 * opens its Uri in a web page through NavigationFlow, or shows an alert when it has none. The
 * logout hooks show the logout popup or go back to the login page.
 */
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels;
using BellaTo.ViewModels.Account;
using BellaTo.Views.Logout;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace BellaTo.Resident.ViewModels.Services
{
    public class ConciergePageViewModel : ViewModelBase
    {
        #region -- Private helpers --

        /// <summary>
        /// Backs IsRefreshing, which OnRefresh keeps true for the whole forced reload so the
        /// refresh indicator stays visible.
        /// </summary>
        private bool _isRefreshing;
        /// <summary>
        /// Init stores a materialized list from ToList, so the Any check and the bound view do not
        /// re-enumerate the interactor's result.
        /// </summary>
        private IEnumerable<ConciergeService> _services;
        private readonly IServicesInteractor _servicesInteractor;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IAuthInteractor _authInteractor;

        #endregion
        #region -- Public properties --

        public ConciergePageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IServicesInteractor servicesInteractor, IAuthInteractor authInteractor, IPopupNavigation popupNavigation) : base(navigationService, userDialogs)
        {
            _servicesInteractor = servicesInteractor;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            // Starts in Loading so the page shows loading until Init sets Normal, NoData or
            // Error.
            State = States.Loading;
            // Init runs on a thread-pool task and is not awaited, so the constructor returns
            // before any data arrives; force keeps its default of false here.
            Task.Run(async () => await Init());
            Title = "Book Discounted Services";
        }

        /// <summary>
        /// Bound to pull-to-refresh; OnRefresh manages the IsRefreshing flag around the reload.
        /// </summary>
        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRefresh());

        /// <summary>
        /// The command parameter is the tapped ConciergeService, passed as is to OnOpenService.
        /// </summary>
        public ICommand OpenServiceCommand => new DelegateCommand<ConciergeService>(async (s) => await OnOpenService(s));

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public IEnumerable<ConciergeService> Services
        {
            get => _services;
            set => SetProperty(ref _services, value);
        }
        #endregion
        #region -- Overrided methods --
        /// <summary>
        /// Used from the Error state; it shows Loading again and then reloads with force true, the
        /// same as refresh and unlike the first load in the constructor.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = States.Loading;
            await Init(true);
        }
        #endregion
        #region -- Private helpers --

        /// <summary>
        /// A successful response fills Services and picks the Normal or NoData state, while a
        /// failed response puts GetErrorText of its message into Error and switches to the Error
        /// state. A BellaToException goes to the base HandleExceptions; any other exception only
        /// raises an alert and leaves State as it was, for example Loading on the first load.
        /// </summary>
        private async Task Init(bool force = false)
        {
            try
            {
                var response = await _servicesInteractor.GetServices(force);
                if (response.IsSuccessful)
                {
                    Services = response.Data.ToList();

                    // An empty list shows the NoData state, not Normal.
                    State = Services.Any() ? States.Normal : States.NoData;
                }
                else
                {
                    Error = GetErrorText(response.ErrorMessage);
                    State = States.Error;
                }
            }
            catch (BellaToException ex)
            {
                await HandleExceptions(ex);
            }
            catch (Exception e)
            {
                await _userDialogs.AlertAsync(GetErrorText(e.Message));
            }
        }

        /// <summary>
        /// The finally block clears IsRefreshing even if Init throws, so the indicator cannot stay
        /// on after a failed reload.
        /// </summary>
        private async Task OnRefresh()
        {
            try
            {
                IsRefreshing = true;

                await Init(true);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        private async Task OnOpenService(ConciergeService service)
        {
            // A null or empty Uri shows an alert instead of navigating; otherwise the Uri goes to
            // the web page as "url" and the service Name as "title".
            if (!string.IsNullOrEmpty(service.Uri))
            {
                NavigationParameters parameters = new NavigationParameters
                {
                    { "url", service.Uri},
                    { "title", service.Name}
                };
                await NavigationFlow.NavigateToWebPage(NavigationService, parameters);
            }
            else
            {
                await _userDialogs.AlertAsync("Content not Found !!!");
            }
        }
        protected override async Task OnLogOut()
        {
            var popup = new LogoutPopupPage
            {
                BindingContext = new LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation, _authInteractor)
            };
            await _popupNavigation.PushAsync(popup);
        }

        /// <summary>
        /// Goes back to the login page through NavigationFlow, passing the page's navigation
        /// service.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
        #endregion
    }
}
