/*
 * A popup page that keeps a typed reference to its view model and clears that view model's
 * LastFourNumberOfCreditCard whenever the popup disappears.
 */
using BellaTo.Resident.ViewModels.Events.PaymentPopups;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Events.PaymentPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoosePaymentMethodPopupPage : PopupPage
    {
        ChoosePaymentMethodPopupPageViewModel _vm;

        public ChoosePaymentMethodPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast leaves _vm null when the binding context is any other type.
            _vm = BindingContext as ChoosePaymentMethodPopupPageViewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // This line relies on the binding context having been a
            // ChoosePaymentMethodPopupPageViewModel before the popup closes.
            _vm.LastFourNumberOfCreditCard = string.Empty;
        }
    }
}
