/*
 * Caches the page's binding context as a PaymentsPageViewModel, runs its RetryCommand each time
 * the page appears, and clears its stored last four card digits when the page disappears.
 */
using BellaTo.Resident.ViewModels.Account.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Account.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsPage : ContentPage
    {
        private PaymentsPageViewModel _vm;

        public PaymentsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Yields null for any other context type, which OnDisappearing checks for.
            _vm = BindingContext as PaymentsPageViewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (_vm != null)
                _vm.LastFourNumberOfCreditCard = string.Empty;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Needs a PaymentsPageViewModel binding context before the page appears.
            _vm.RetryCommand.Execute(null);
        }
    }
}
