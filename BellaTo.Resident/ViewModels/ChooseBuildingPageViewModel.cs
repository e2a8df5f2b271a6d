/*
 * Lets a resident pick a building and then continue into the app. OpenChooseBuildingPopup loads
 * the building list through the building interactor and opens the popup page with it under the
 * "buildings" key. The popup navigates back with the chosen building under "building", and
 * OnNavigatedTo turns that into BuildingName and the private id. OnContinue stores both in
 * Settings before moving on to the welcome page, and the other commands open the terms, privacy
 * and email links.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using BellaTo.Utils;
using BellaTo.Resident.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BellaTo.Domain.Model.Domain;

namespace BellaTo.Resident.ViewModels
{
    public class ChooseBuildingPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Filled from the same selected building as BuildingName, but OnContinue checks only the
        /// name before writing this id to Settings.
        /// </summary>
        private string _buildingId;
        private string _buildingName;

        private readonly IPopupNavigation _popupNavigation;
        private readonly IBuildingInteractor _buildingInteractor;


        public ChooseBuildingPageViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            IPopupNavigation popupNavigation, IBuildingInteractor buildingInteractor) : base(navigationService, userDialogs)
        {
            _popupNavigation = popupNavigation;
            _buildingInteractor = buildingInteractor;

            Title = "";
        }

        #region Command
        public ICommand ContinueCommand => new DelegateCommand(async () => await OnContinue());
        public ICommand TermsOrServiceCommand => new DelegateCommand(OnTermsOrService);
        public ICommand PrivacyPoliceCommand => new DelegateCommand(OnPrivacyPolice);
        public ICommand OpenEmailAppCommand => new DelegateCommand(OpenEmailApp);
        #endregion

        public string BuildingName
        {
            get => _buildingName;
            set => SetProperty(ref _buildingName, value);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // When the popup is cancelled it goes back with a null "building", so this check keeps
            // the earlier choice; only a non-null value replaces both the name and the id.
            if (parameters.Count > 0 && parameters["building"] != null)
            {
                BuildingModel building = (BuildingModel)parameters["building"];
                BuildingName = building.Name;
                _buildingId = building.Id;
            }
        }

        public async Task OpenChooseBuildingPopup()
        {
            try
            {
                // CanPressButton stays false while the list loads, and the finally block turns it
                // back on after a success, an error response or an exception alike.
                CanPressButton = false;
                _userDialogs.ShowLoading();

                Response<IEnumerable<BuildingModel>> response = await _buildingInteractor.GetBuildings();

                _userDialogs.HideLoading();

                if (response.IsSuccessful)
                {
                    // The list is copied into an ObservableCollection because the popup's
                    // OnNavigatedTo reads "buildings" with an as-cast to that exact type; a value
                    // of any other type would arrive there as null.
                    ObservableCollection<BuildingModel> buildings = new ObservableCollection<BuildingModel>(response.Data);
                    var parameters = new NavigationParameters { { "buildings", buildings } };
                    await NavigationService.NavigateAsync("ChooseBuildingPopupPage", parameters);
                }
                else
                {
                    await _userDialogs.AlertAsync(response.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                _userDialogs.HideLoading();
                await _userDialogs.AlertAsync(ex.Message);
            }
            finally
            {
                _userDialogs.HideLoading();
                CanPressButton = true;
            }
        }

        private async Task OnContinue()
        {
            // An empty name means no building has come back from the popup yet, so the error is
            // shown and nothing is saved.
            if (string.IsNullOrEmpty(BuildingName))
            {
                Error = Constants.ChooseBuildingError;
                return;
            }

            // Settings are written before the navigation call, so both values are already stored
            // when the welcome page is reached.
            Settings.BuildingName = BuildingName;
            Settings.BuildingId = _buildingId;
            await NavigationFlow.NavigateToWelcomePage(NavigationService);
        }

        private void OnTermsOrService()
        {
            Device.OpenUri(new Uri(Constants.FlamingoTermsURL));
        }

        private void OnPrivacyPolice()
        {
            Device.OpenUri(new Uri(Constants.FlamingoPrivacyURL));
        }

        private void OpenEmailApp()
        {
            base.OpenEmailApp(Constants.FlamingoResidentEmailURL);
        }
    }
}
