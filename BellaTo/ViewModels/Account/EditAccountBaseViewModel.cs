/*
 * Base for profile-editing screens. It holds the Profile being edited and exposes an update
 * command that calls the subclass's OnUpdateProfile, building a new command on each read.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain;
using Prism.Commands;
using Prism.Navigation;

namespace BellaTo.ViewModels.Account
{
    public abstract class EditAccountBaseViewModel : ViewModelBase
    {
        protected EditAccountBaseViewModel(INavigationService navigationService, 
            IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
        }

        public ICommand UpdateProfileCommand => new DelegateCommand(async () => await OnUpdateProfile());

        protected Profile Profile { get; set; }

        protected abstract Task OnUpdateProfile();
    }
}
