/*
 * A Xamarin.Forms page that builds its compiled XAML layout, then hides the navigation back
 * button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConciergePage : ContentPage
	{
       
        public ConciergePage()
		{
			InitializeComponent();
            // This takes effect only when the page is shown inside a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);
        }

    }
}
