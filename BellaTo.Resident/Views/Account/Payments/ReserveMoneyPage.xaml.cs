/*
 * Code-behind for a payments page with no back button that plays its animation at double speed on
 * appearing and clears it on disappearing.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Account.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReserveMoneyPage : ContentPage
    {
        public ReserveMoneyPage()
        {
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnDisappearing sets Animation to null, so after the page has been left once, this
            // check skips playback unless something assigns the animation again.
            if (animationView.Animation != null)
            {
                animationView.Speed = 2;
                animationView.Play();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            animationView.Animation = null;
        }
    }
}
