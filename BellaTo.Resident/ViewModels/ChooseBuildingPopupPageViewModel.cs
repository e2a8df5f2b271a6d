/*
 * Backs the popup that lists buildings and hands the picked one back to the page that opened it.
 * The list first comes from the constructor argument and is then replaced by the "buildings"
 * navigation parameter. Choosing an item through the Building setter either rejects it, when its
 * Id is empty, or navigates back with it under "building". The cancel command also navigates back,
 * but with a null building.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Utils;
using BellaTo.Utils;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Contracts;

namespace BellaTo.Resident.ViewModels
{
    public class ChooseBuildingPopupPageViewModel : ViewModelBase
    {
        #region Private vars
        private ObservableCollection<BuildingModel> _buildings;
        private BuildingModel _building;
        private readonly IPopupNavigation _popupNavigation;
        #endregion

        #region Contructor
        public ChooseBuildingPopupPageViewModel(INavigationService navigationService, IUserDialogs userDialogs,
            IPopupNavigation popupNavigation, IEnumerable<BuildingModel> buildings) : base(navigationService, userDialogs)
        {
            _popupNavigation = popupNavigation;
            Buildings = new ObservableCollection<BuildingModel>(buildings);
        }
        #endregion

        #region Commands
        public ICommand CancelCommand => new DelegateCommand(async () => await OnCancel());
        #endregion

        public ObservableCollection<BuildingModel> Buildings
        {
            get => _buildings;
            set => SetProperty(ref _buildings, value);
        }

        public BuildingModel Building
        {
            get => _building;
            set
            {
                SetProperty(ref _building, value);
                // Setting null, including the reset below, stops here, so clearing the selection
                // never re-enters the Id check.
                if (value != null)
                {
                    // The check and navigation are queued on the main thread so the setter returns
                    // without waiting.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        // An empty Id marks a building that cannot be chosen: the selection is
                        // cleared and the inactive-building alert is shown instead of navigating
                        // back.
                        if (string.IsNullOrEmpty(value.Id))
                        {
                            this.Building = null;
                            await _userDialogs.AlertAsync(Constants.InactiveBuildingError);
                        }
                        else
                        {
                            await OnCancel(value);
                        }
                    });
                }
            }
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.Count > 0)
            {
                // The as-cast gives null for any value that is not an
                // ObservableCollection<BuildingModel>, and Buildings then becomes null.
                Buildings = parameters["buildings"] as ObservableCollection<BuildingModel>;
            }
        }

        /// <summary>
        /// The default null is what the cancel command sends, and the opening page ignores a null
        /// building, so cancelling keeps its current choice.
        /// </summary>
        private async System.Threading.Tasks.Task OnCancel(BuildingModel building = null)
        {
            var parameters = new NavigationParameters { { "building", building } };
            await NavigationService.GoBackAsync(parameters);
        }
    }
}
