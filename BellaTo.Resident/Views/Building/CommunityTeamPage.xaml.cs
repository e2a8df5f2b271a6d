/*
 * Builds this compiled XAML page, then hides its navigation back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Building
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunityTeamPage : ContentPage
    {
        public CommunityTeamPage()
        {
            InitializeComponent();
            // Takes effect only while this page sits inside a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
