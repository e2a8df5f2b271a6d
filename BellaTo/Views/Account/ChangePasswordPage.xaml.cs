/*
 * Code-behind for a XAML-compiled page that builds its UI, hides the navigation back button, and
 * dismisses the soft keyboard through the injected helper when the second toolbar button fires.
 */
using BellaTo.Controls;
using BellaTo.Utils.Helpers.Abstract;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : ContentPage
	{
        IKeyboardHelper _keyboardHelper;
		
        public ChangePasswordPage (IKeyboardHelper keyboardHelper)
		{
			InitializeComponent ();
			// Stored for the click handler; a null helper would throw there.
			_keyboardHelper = keyboardHelper;
			NavigationPage.SetHasBackButton(this, false);
		}

        void SecondToolbarButtonClicked(object sender, System.EventArgs e)
        {
            _keyboardHelper.HideKeyboard();
        }
    }
}
