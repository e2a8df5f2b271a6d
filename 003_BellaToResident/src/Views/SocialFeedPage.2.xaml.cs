using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialFeedPage : ContentPage
    {
        /// <summary>
        /// Page carries no logic; the view model handles state, paging and posting.
        /// </summary>
        public SocialFeedPage()
        {
            // Loads the compiled XAML for this page.
            InitializeComponent();
        }
    }
}
