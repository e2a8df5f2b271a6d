/*
 * Builds the likes page from compiled XAML and hides the navigation back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Feed
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LikesPage : ContentPage
	{
		public LikesPage ()
		{
			InitializeComponent ();

			// Takes effect when this page is hosted in a NavigationPage.
			NavigationPage.SetHasBackButton (this, false);
		}
	}
}
