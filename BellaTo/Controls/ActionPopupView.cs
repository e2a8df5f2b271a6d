/*
 * Shows a popup with a title, a message and confirm and cancel buttons. Each button runs its
 * optional command with the stored data object, then removes this page from the supplied popup
 * navigation.
 */
using BellaTo.Utils;
using System;
using PopupPage = Rg.Plugins.Popup.Pages.PopupPage;
using IPopupNavigation = Rg.Plugins.Popup.Contracts.IPopupNavigation;
using ICommand = System.Windows.Input.ICommand;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionPopupView : PopupPage
    {
        private ICommand _confirmCommand, _cancelCommand;
        private IPopupNavigation _navigation;
        private object _data;
        public ActionPopupView(ICommand confirmCommand, IPopupNavigation navigation, string title = null, string message = null, string confirmButtonText = "CONFIRM", string cancelButtonText = "CANCEL", object data = null, ICommand cancelCommand = null)
        {
            // Must run before the label and button assignments below, because it creates those
            // named XAML elements.
            InitializeComponent();

            _navigation = navigation;

            titleLabel.Text = title;
            messageLabel.Text = message;

            _confirmCommand = confirmCommand;
            _cancelCommand = cancelCommand;

            confirmButton.Text = confirmButtonText;
            cancelButton.Text = cancelButtonText;

            // Passed as the parameter to whichever command runs, so the caller gets its own
            // context back.
            _data = data;
        }

        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            // The command runs before the popup is removed; a null cancel command just closes the
            // popup.
            _cancelCommand?.Execute(_data);
            await _navigation.RemovePageAsync(this);
        }

        private async void ConfirmButtonClicked(object sender, EventArgs e)
        {
            _confirmCommand?.Execute(_data);
            await _navigation.RemovePageAsync(this);
        }
    }
}
