/*
 * Popup page that keeps a typed reference to its view model, refreshed whenever the binding
 * context changes, and empties the view model's last-four card digits each time the popup
 * disappears.
 */
using BellaTo.Resident.ViewModels.Events.PaymentPopups;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Events.PaymentPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmPaymentMethodPage : PopupPage
    {
        private ConfirmPaymentMethodPageViewModel _vm;
        public ConfirmPaymentMethodPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The binding context must be a ConfirmPaymentMethodPageViewModel before the popup
            // disappears, because OnDisappearing dereferences _vm without a null check.
            _vm = BindingContext as ConfirmPaymentMethodPageViewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _vm.LastFourNumberOfCreditCard = string.Empty;
        }
    }
}
