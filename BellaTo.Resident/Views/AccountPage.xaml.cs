/*
 * Compiled-XAML page that builds its controls, then hides the navigation bar's back button.
 */
namespace BellaTo.Resident.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class AccountPage : global::Xamarin.Forms.ContentPage {
        
        public AccountPage() {
            this.InitializeComponent();
            // This only takes effect when the page is shown inside a NavigationPage.
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
        }
    }
}
