/*
 * Code-behind for a page with no back button whose click handler animates its scroll view down to
 * the label's end.
 */
using BellaTo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Utils;

namespace BellaTo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogPage : ContentPage
    {
        public LogPage()
        {
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        public void Handle_Clicked(object sender, System.EventArgs e)
        {
            // Uses ScrollToPosition.End so the label's last lines come into view.
            scrollView.ScrollToAsync(lbl, ScrollToPosition.End,true);
        }
    }
}
