/*
 * Code-behind for a Xamarin.Forms page whose constructor loads its compiled XAML layout and hides
 * the navigation bar.
 */
#region

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace BellaTo.Resident.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailConfirmationPage : ContentPage {
        public EmailConfirmationPage() {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
