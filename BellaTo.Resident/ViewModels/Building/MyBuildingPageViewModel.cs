/*
 * Resident-app building screen. It loads the building's groups of app attributes through the
 * building interactor, sorts the groups and their items by SortOrder, and publishes them for
 * binding while moving the page State between Loading, Normal and Error. Loading starts from the
 * constructor on a background task and is repeated by OnRetry. Tapping an attribute routes by its
 * numeric Type to email composing, an external app, the in-app web page or the community team
 * page. Logout opens a popup bound to a hand-built LogoutPopupPageViewModel.
 */
using Acr.UserDialogs;
using BellaTo.Controls.StateManager;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;
using BellaTo.Utils.Services;
using BellaTo.ViewModels;
using BellaTo.Views.Logout;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace BellaTo.Resident.ViewModels.Building
{
    public class MyBuildingPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced wholesale after each successful load rather than edited in place.
        /// </summary>
        private ObservableCollection<AppAttributeServices> _appAttributeServices;
        private string _buildingName;

        private readonly IBuildingInteractor _myBuildingInteractor;
        protected readonly INotificationsInteractor _notificationsInteractor;
        private readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// These two are passed on to the logout popup's view model built in OnLogOut.
        /// </summary>
        private readonly IPopupNavigation _popupNavigation;
        private readonly IAuthInteractor _authInteractor;

        public MyBuildingPageViewModel(INavigationService navigationService, IUserDialogs userDialogs, IBuildingInteractor myBuildingInteractor, IAnalyticsService analyticsService, IPopupNavigation popupNavigation, IAuthInteractor authInteractor, INotificationsInteractor notificationsInteractor)
            : base(navigationService, userDialogs)
        {
            _myBuildingInteractor = myBuildingInteractor;
            _analyticsService = analyticsService;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            _notificationsInteractor = notificationsInteractor;
            // Started without awaiting, so the constructor returns at once and loading runs on a
            // thread-pool thread; because the task is discarded, any exception escaping OnRetry is
            // not observed.
            _ = Task.Run(async () =>
            {
                await OnRetry();
            });

            Title = "Building";
        }

        public ObservableCollection<AppAttributeServices> AppAttributeServices
        {
            get { return _appAttributeServices; }
            set { SetProperty(ref _appAttributeServices, value); }
        }

        public string BuildingName
        {
            get { return _buildingName; }
            set { SetProperty(ref _buildingName, value); }
        }

        /// <summary>
        /// Shows the loading state first, then reloads, passing force as true to the interactor.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = States.Loading;
            await Init(true);
        }

        /// <summary>
        /// force is handed straight to GetAppAttributes; Init makes that one call and sets State
        /// from its outcome.
        /// </summary>
        private async Task Init(bool force = false)
        {
            try
            {
                Response<List<AppAttributeServices>> appAttributeServResponse = await _myBuildingInteractor.GetAppAttributes(force);

                if (appAttributeServResponse.IsSuccessful)
                {
                    foreach (var attributes in appAttributeServResponse.Data)
                    {
                        // Each group's AppAttributes are put in SortOrder before the list is
                        // shown.
                        attributes.AppAttributes = attributes.AppAttributes.OrderBy(x => x.SortOrder).ToList();
                    }

                    // Groups are ordered by SortOrder too; e.g. groups with SortOrder 3, 1, 2
                    // appear as 1, 2, 3.
                    AppAttributeServices = new ObservableCollection<AppAttributeServices>(appAttributeServResponse.Data.OrderBy(x => x.SortOrder));
                    
                    State = States.Normal;
                }
                else
                {
                    // On an unsuccessful response the returned message goes through GetErrorText
                    // and the page switches to its error state.
                    Error = GetErrorText(appAttributeServResponse.ErrorMessage);
                    State = States.Error;
                }
            }
            catch (BellaToException ex)
            {
                // Domain exceptions go to the base handler; any other exception only shows an
                // alert and State is left as it was, so it can stay Loading.
                await HandleExceptions(ex);
            }
            catch (Exception ex)
            {
                await _userDialogs.AlertAsync(GetErrorText(ex.Message));
            }
        }

        /// <summary>
        /// This method is async void, so callers cannot await it, and an exception from a case
        /// without its own catch is not returned to them.
        /// </summary>
        public async void BuildingInternalServiceNavigation(AppAttribute appAttribute)
        {
            switch (appAttribute.Type)
            {
                // EmailLink composes an email. Empty To, Cc and Bcc are replaced by empty strings
                // so each list always holds one entry, and the replacement is written back onto the
                // attribute itself.
                case (int)AppAttributeType.EmailLink:
                    try
                    {
                        if (String.IsNullOrEmpty(appAttribute.Email))
                        {
                            appAttribute.Email = String.Empty;
                        }
                        if (String.IsNullOrEmpty(appAttribute.CC))
                        {
                            appAttribute.CC = String.Empty;
                        }
                        if (String.IsNullOrEmpty(appAttribute.BCC))
                        {
                            appAttribute.BCC = String.Empty;
                        }
                        // Body is always empty; only the subject and the addresses come from the
                        // attribute.
                        await Xamarin.Essentials.Email.ComposeAsync(new EmailMessage
                        {
                            Subject = appAttribute.Subject,
                            Body = String.Empty,
                            To = new List<string>() { appAttribute.Email },
                            Cc = new List<string>() { appAttribute.CC },
                            Bcc = new List<string>() { appAttribute.BCC }
                        });
                    }
                    catch (Exception ex)
                    {
                        // Any failure while composing, for example a device without email support,
                        // ends in the same generic alert.
                        await _userDialogs.AlertAsync("Content not Found !!!");
                    }
                    break;
                // UrlLink, Document and ContentPage all open the in-app web page with the attribute
                // and its Name as title; any change must be kept in step across the three.
                case (int)AppAttributeType.UrlLink:
                    {
                        var navPar = new NavigationParameters();
                        navPar.Add("appAttribute", appAttribute);
                        navPar.Add("title", appAttribute.Name);
                        await NavigationFlow.NavigateToWebPage(NavigationService, navPar);
                    }
                    break;
                // AppLink tries to launch another app and falls back to the web page; see
                // OpenRideShareAsync.
                case (int)AppAttributeType.AppLink:
                    await OpenRideShareAsync(appAttribute);
                    break;
                case (int)AppAttributeType.Document:
                    {
                        var navPar = new NavigationParameters();
                        navPar.Add("appAttribute", appAttribute);
                        navPar.Add("title", appAttribute.Name);
                        await NavigationFlow.NavigateToWebPage(NavigationService, navPar);

                    }
                    break;
                case (int)AppAttributeType.ContentPage:
                    {
                        var navPar = new NavigationParameters();
                        navPar.Add("appAttribute", appAttribute);
                        navPar.Add("title", appAttribute.Name);
                        await NavigationFlow.NavigateToWebPage(NavigationService, navPar);
                    }
                    break;
                case (int)AppAttributeType.CommunityTeam:
                    {
                        var navPar = new NavigationParameters();
                        navPar.Add("appAttribute", appAttribute);
                        navPar.Add("title", appAttribute.Name);
                        await NavigationFlow.NavigateToCommunityTeamPage(NavigationService, navPar);
                    }
                    break;
                // CommunityTeam and Amenities both open the community team page with the same
                // parameters.
                case (int)AppAttributeType.Amenities:
                    {
                        var navPar = new NavigationParameters();
                        navPar.Add("appAttribute", appAttribute);
                        navPar.Add("title", appAttribute.Name);
                        await NavigationFlow.NavigateToCommunityTeamPage(NavigationService, navPar);
                    }
                    break;
                // Any Type value not matched above gets the generic alert.
                default:
                    await _userDialogs.AlertAsync("Content not Found !!!");
                    break;
            }
        }

        public async Task OpenRideShareAsync(AppAttribute appAttribute)
        {
            try
            {
                string appUrl = appAttribute.AppLink;
                // A link with no colon makes IndexOf return -1 and Substring throw, and a null
                // link throws too; both end in the catch below.
                bool supportUrl = await Launcher.CanOpenAsync(appUrl.Substring(0, appUrl.IndexOf(":")) + "://");

                if (supportUrl)
                {
                    await Launcher.OpenAsync(appUrl);
                }
                else
                {
                    var navPar = new NavigationParameters();
                    navPar.Add("appAttribute", appAttribute);
                    navPar.Add("title", appAttribute.Name);
                    await NavigationFlow.NavigateToWebPage(NavigationService, navPar);
                }
            }
            catch (Exception ex)
            {
                // Every failure here, including a failed fallback navigation, shows the same
                // alert.
                await _userDialogs.AlertAsync("Content not Found !!!");
            }
        }

        /// <summary>
        /// The popup and its view model are created here instead of being resolved through
        /// navigation, and the page is bound by setting BindingContext before it is pushed.
        /// </summary>
        protected override async Task OnLogOut()
        {
            var page = new LogoutPopupPage();
            var vm = new LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation, _authInteractor);
            page.BindingContext = vm;

            await _popupNavigation.PushAsync(page);
        }

        /// <summary>
        /// Resident-app route to the login page, reached by absolute navigation.
        /// </summary>
        protected override async Task OnLogoutToLoginPage()
        {
            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }
    }
}
