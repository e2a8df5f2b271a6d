/*
 * Popup page with no logic of its own; its content comes from compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPassewordPopupPage : PopupPage
    {
        public ResetPassewordPopupPage()
        {
			// Loads the XAML layout; named elements stay null until this runs.
			InitializeComponent();
        }
    }
}
