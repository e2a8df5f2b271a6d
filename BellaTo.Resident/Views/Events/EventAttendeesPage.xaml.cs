/*
 * A XAML-compiled page that builds its layout from markup and hides the navigation back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventAttendeesPage : ContentPage
    {
        public EventAttendeesPage()
        {
            InitializeComponent();
            // Takes effect only when this page is shown inside a NavigationPage.
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
