/*
 * Sets up a Xamarin.Forms page without a navigation bar, styling the status bar through an
 * injected helper.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Utils.Helpers.Abstract;

namespace BellaTo.Resident.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WelcomePage : ContentPage
	{
		IStatusBarStyleHelper _statusBarStyledHelper;

		public WelcomePage(IStatusBarStyleHelper statusBarStyledHelper)
		{
            _statusBarStyledHelper = statusBarStyledHelper;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Only non-Android platforms get the dark theme; Android's status bar is left
            // untouched here.
            if (Device.RuntimePlatform != Device.Android)
                _statusBarStyledHelper.SetDarkTheme();
        }
	}
}
