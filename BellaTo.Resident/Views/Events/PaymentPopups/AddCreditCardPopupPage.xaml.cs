/*
 * Popup page that keeps its binding context as the card-entry view model and, when the popup
 * leaves the screen, blanks the card number, CVV and expiry values.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using BellaTo.Resident.ViewModels.Events.PaymentPopups;

namespace BellaTo.Resident.Views.Events.PaymentPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddCreditCardPopupPage : PopupPage
    {
        private AddCreditCardPopupPageViewModel _vm;

        public AddCreditCardPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Refreshed on every binding context change; OnDisappearing reads the view model
            // through this field.
            _vm = BindingContext as AddCreditCardPopupPageViewModel;
        }
    
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _vm.CardNumber.Value = string.Empty;
            _vm.CVV.Value = string.Empty;
            _vm.ExpireDate.Value = string.Empty;
        }
    }
}
