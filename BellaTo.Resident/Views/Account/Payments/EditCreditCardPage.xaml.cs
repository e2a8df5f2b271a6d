/*
 * Code-behind for a card-editing page that hides the keyboard when a toolbar button is tapped,
 * keeps the bound view model once the binding context is set, and clears the entered card values
 * whenever the page disappears.
 */
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Utils.Helpers.Abstract;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Account.Payments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditCreditCardPage : ContentPage
	{
		private EditCreditCardPageViewModel _vm;
		private IKeyboardHelper _keyboardHelper; 
		public EditCreditCardPage(IKeyboardHelper keyboardHelper)
		{
			_keyboardHelper = keyboardHelper;
			InitializeComponent ();
            NavigationPage.SetHasBackButton(this, false);
		}

		void SecondToolbarButtonClicked(object sender, EventArgs e)
		{
			_keyboardHelper.HideKeyboard();
		}
		
		protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast leaves _vm null for any other context type, and OnDisappearing checks
            // for that before clearing.
            _vm = BindingContext as EditCreditCardPageViewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (_vm != null)
            {
                // This runs on each disappearance, so the card number, CVV and expiry date are
                // blanked every time the page leaves the screen.
                _vm.CardNumber.Value = string.Empty;
                _vm.CVV.Value = string.Empty;
                _vm.ExpireDate.Value = string.Empty;
            }
        }
	}
}
