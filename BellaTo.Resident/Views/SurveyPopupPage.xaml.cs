/*
 * Popup page that shows one of two survey sections, choosing between them from the view model's
 * first-survey flag each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ViewModels.SurveyPopupPageViewModel _vm;

        public SurveyPopupPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as cast leaves the field null when the binding context is some other type, so
            // OnAppearing then leaves both sections' visibility as the XAML set it.
            _vm = BindingContext as ViewModels.SurveyPopupPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_vm != null)
            {
                if (_vm.IsFirstSurvey)
                {
                    FirstSurvey.IsVisible = true;
                    SecondSurvey.IsVisible = false;
                }
                else
                {
                    FirstSurvey.IsVisible = false;
                    SecondSurvey.IsVisible = true;
                }
            }
        }
    }
}
