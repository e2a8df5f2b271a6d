/*
 * Popup page whose content comes entirely from its XAML, compiled at build time.
 */
using BellaTo.Utils;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseBuildingPopupPage : PopupPage
    {
        public ChooseBuildingPopupPage()
        {
            // Builds the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
