/*
 * Code-behind for a popup page whose layout comes from compiled XAML.
 */
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Views.Logout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopupPage : PopupPage
    {
        public LogoutPopupPage()
        {
            // Builds the XAML-declared elements; they don't exist before this call.
            InitializeComponent();
        }
    }
}
