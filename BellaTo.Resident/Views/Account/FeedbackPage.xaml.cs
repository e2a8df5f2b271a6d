/*
 * Code-behind for a Xamarin.Forms page that takes a keyboard helper in its constructor, builds its
 * XAML layout and hides the navigation back button. A toolbar click handler uses the helper to
 * dismiss the soft keyboard.
 */
using System;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPage : ContentPage
    {
        private IKeyboardHelper _keyboardHelper;

        public FeedbackPage(IKeyboardHelper keyboardHelper)
        {
            _keyboardHelper = keyboardHelper;
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        private void SecondToolbarButtonClicked(object sender, EventArgs e)
        {
            _keyboardHelper.HideKeyboard();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private FeedbackBasePageViewModel ViewModel
        {
            get
            {
                // The `as` cast yields null when no binding context is set or it has another type.
                return BindingContext as FeedbackBasePageViewModel;
            }
        }
    }
}
