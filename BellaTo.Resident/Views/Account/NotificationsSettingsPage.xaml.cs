using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Resident.ViewModels.Account;

namespace BellaTo.Resident.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsSettingsPage : ContentPage
    {
        NotificationsSettingsPageViewModel _vm;

        public NotificationsSettingsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Becomes null when the context is not this view model.
            _vm = BindingContext as NotificationsSettingsPageViewModel;
        }

        /// <summary>
        /// Reads IsEnableNotifications rather than e.Value, so it relies on the IsToggled binding
        /// having already pushed the new state to the view model. A Toggled raised while the
        /// binding context is applied, before _vm is set, only shows the view model's state and
        /// is ignored.
        /// </summary>
        void OnToggled(object sender, ToggledEventArgs e)
        {
            if (_vm == null)
                return;
            if (_vm.IsEnableNotifications)
            {
                _vm.EnableNotificationsCommand.Execute(null);
            }
            else
            {
                _vm.DisableNotificationsCommand.Execute(null);
            }
        }
    }
}
