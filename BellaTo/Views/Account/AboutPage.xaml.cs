using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Views.Account
{
    /// <summary>
    /// The About screen; its view model only gives the title.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
