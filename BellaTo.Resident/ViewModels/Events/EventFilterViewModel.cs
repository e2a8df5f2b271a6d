/*
 * Backs the event filter screen. The previous page passes the current choice as an int under
 * "SelectedIndex", the user picks an option through SelectedOptionCommand, and DoneCommand returns
 * the choice to the previous page under the same key. Each choice is mirrored into three
 * radio-button flags so that exactly one is checked.
 */
using System.Windows.Input;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using BellaTo.Utils.Enums;
using BellaTo.ViewModels;
using Xamarin.Forms;

namespace BellaTo.Resident.ViewModels.Events
{
    public class EventFilterViewModel : ViewModelBase
    {
        private bool _isFullChecked;
        private bool _isAvailableChecked;
        private bool _isAllChecked;

        public EventFilterViewModel(
            INavigationService navigationService, 
            IUserDialogs userDialogs)
            : base(navigationService, userDialogs)
        {
            // The command parameter is the option as an int. It is stored and the radio flags are
            // updated at once, so the screen reflects a tap before Done is pressed.
            SelectedOptionCommand = new Command<int>((selectedOption) =>
            {
                SelectedOption = selectedOption;
                SetRadioButtons(SelectedOption);
            });
        }

        public bool IsFullChecked
        {
            get => _isFullChecked;
            set => SetProperty(ref _isFullChecked, value);
        }

        public bool IsAvailableChecked
        {
            get => _isAvailableChecked;
            set => SetProperty(ref _isAvailableChecked, value);
        }

        public bool IsAllChecked
        {
            get => _isAllChecked;
            set => SetProperty(ref _isAllChecked, value);
        }

        public int SelectedOption { get; set; }

        public ICommand DoneCommand => new DelegateCommand(async () =>
        {
            var parameters = new NavigationParameters
            {
                { "SelectedIndex", SelectedOption }
            };

            await NavigationService.GoBackAsync(parameters);
        });

        public ICommand SelectedOptionCommand { get; set; }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without the key, SelectedOption and the flags keep whatever values they already
            // hold.
            if (parameters["SelectedIndex"] != null)
            {
                SelectedOption = (int)parameters["SelectedIndex"];
                SetRadioButtons(SelectedOption);
            }
        }

        /// <summary>
        /// Maps the int onto EventFilterType. Available and Full each check their own flag; any
        /// other value, including one outside the enum, checks All and clears the other two.
        /// </summary>
        private void SetRadioButtons(int selectedOption)
        {
            switch (selectedOption)
            {
                case (int)EventFilterType.Available:
                    IsAvailableChecked = true;
                    IsAllChecked = false;
                    IsFullChecked = false;
                    break;
                case (int)EventFilterType.Full:
                    IsAvailableChecked = false;
                    IsAllChecked = false;
                    IsFullChecked = true;
                    break;
                default:
                    IsAvailableChecked = false;
                    IsAllChecked = true;
                    IsFullChecked = false;
                    break;
            }
        }
    }
}
