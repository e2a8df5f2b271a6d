/*
 * Shows the people or amenities listed under one building entry, loaded fresh by the entry's Id.
 * The page receives the AppAttribute and title in OnNavigatedTo, which stores them and calls Init.
 * Init fetches the entry and fills Team from CommunityTeam or Amenities, depending on the Type the
 * server returns. State goes to Loading on retry and then to Normal, NoData or Error, and Error
 * holds the message on a failed response. Logout shows a logout popup built here.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Utils.Enums;
using BellaTo.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BellaTo.Domain.Model.Domain.AppAttribute;
using BellaTo.Views.Logout;
using Prism.Navigation;
using System;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading.Transformations;
using System.Diagnostics.CodeAnalysis;
using BellaTo.Resident.Utils;
using Prism.Commands;
using BellaTo.Resident.ViewModels.Account;
using Rg.Plugins.Popup.Contracts;
using States = BellaTo.Controls.StateManager.States;

namespace BellaTo.Resident.ViewModels.Building
{
    public class CommunityTeamPageViewModel : ViewModelBase
    {
        #region -- Private helpers --
        private AppAttribute _appAttribute;
        private ObservableCollection<AppAttributeUser> _team;
        #endregion -- Private helpers --

        #region -- Constructors --
        private readonly IBuildingInteractor _myBuildingInteractor;
        private readonly IPopupNavigation _popupNavigation;
        private readonly IAuthInteractor _authInteractor;
        public CommunityTeamPageViewModel(INavigationService navigationService,
            IUserDialogs userDialogs,
            IBuildingInteractor myBuildingInteractor,
            IAuthInteractor authInteractor,
            IPopupNavigation popupNavigation) : base(navigationService, userDialogs)
        {
            _myBuildingInteractor = myBuildingInteractor;
            _popupNavigation = popupNavigation;
            _authInteractor = authInteractor;
            // Runs before navigation has supplied AppAttribute, so this first Init returns at once
            // and only the Loading state set by OnRetry takes effect.
            Task.Run(async () => await OnRetry());
        }

        #endregion -- Constructors --

        #region -- Public properties --

        public AppAttribute AppAttribute { get => _appAttribute; set => SetProperty(ref _appAttribute, value); }
        public ObservableCollection<AppAttributeUser> Team { get => _team; set => SetProperty(ref _team, value); }

        #endregion -- Public properties --

        #region -- Overrides --

        /// <summary>
        /// Retry reloads the entry already stored by OnNavigatedTo; with no entry stored, it only
        /// sets Loading.
        /// </summary>
        protected override async Task OnRetry()
        {
            State = States.Loading;
            await Init(AppAttribute, true);
        }

        /// <summary>
        /// Builds the logout popup and its view model by hand, hands on this page's services, and
        /// pushes the popup animated.
        /// </summary>
        protected override async Task OnLogOut()
        {
            var popupPage = new LogoutPopupPage();
            var popupPageViewModel = new LogoutPopupPageViewModel(NavigationService, _userDialogs, _popupNavigation, _authInteractor);
            popupPage.BindingContext = popupPageViewModel;
            await _popupNavigation.PushAsync(popupPage, true);
        }
        #endregion -- Overrides --

        #region -- Private helpers --

        /// <summary>
        /// Does nothing for a null attribute; otherwise it reloads the entry by Id rather than
        /// using the passed object's lists.
        /// </summary>
        private async Task Init(AppAttribute attribute, bool force = false)
        {
            if (attribute == null)
            {
                return;
            }
            var appAttributeResponse = await _myBuildingInteractor.GetAppAttributesById(attribute.Id, force);

            if (appAttributeResponse.IsSuccessful)
            {
                switch (appAttributeResponse.Data.Type)
                {
                    case (int)AppAttributeType.CommunityTeam:
                        Team = new ObservableCollection<AppAttributeUser>(appAttributeResponse.Data.CommunityTeam);
                        break;
                    case (int)AppAttributeType.Amenities:
                        // Amenities reuse AppAttributeUser: each item's FullName is copied from
                        // Name, and IsComeFromCommunityTeams is set to false, marking it as not a
                        // team member.
                        Team = new ObservableCollection<AppAttributeUser>(appAttributeResponse.Data.Amenities);

                        foreach (var team in Team)
                        {
                            team.FullName = team.Name;
                            team.IsComeFromCommunityTeams = false;
                        }
                        break;
                    default:
                        // For an unknown Type, Team is left as it was; if it is still null, the
                        // page shows no data.
                        await _userDialogs.AlertAsync("Content not Found !!!");
                        break;
                }
               
                
                // The null-conditional count sends both a null Team and an empty one to NoData; a
                // Team with three members gives Normal.
                State = Team?.Count > 0 ? States.Normal : States.NoData;
            }
            else
            {
                Error = GetErrorText(appAttributeResponse.ErrorMessage);
                State = States.Error;
            }
        }
        #endregion -- Private helpers --
        /// <summary>
        /// A title that is empty or not a string stops here and leaves AppAttribute unset.
        /// Otherwise the title is shown and the entry is loaded with force set to true.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (string.IsNullOrEmpty(parameters["title"] as string))
                return;

            Title = parameters["title"] as string;

            AppAttribute = parameters["appAttribute"] as AppAttribute;

            await Init(AppAttribute, true);
        }

    }

}
