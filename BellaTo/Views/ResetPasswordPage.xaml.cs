/*
 * Turns the reset-password view model's send button off while the on-screen keyboard shows and
 * back on when it hides, listening to the injected keyboard helper only while the page is on
 * screen.
 */
using System;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResetPasswordPage : ContentPage
    {
        private readonly IKeyboardHelper _keyboardHelper;

        public ResetPasswordPage(IKeyboardHelper keyboardHelper)
        {
            _keyboardHelper = keyboardHelper;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void OnKeyboardIsShown(object sender, EventArgs e)
        {
            ViewModel.CanPressSendButton = false;
        }

        private void OnKeyboardIsHidden(object sender, EventArgs e)
        {
            ViewModel.CanPressSendButton = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Handlers are added on each appearance and removed in OnDisappearing, so repeat
            // visits never stack duplicates.
            _keyboardHelper.KeyboardIsHidden += OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown += OnKeyboardIsShown;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _keyboardHelper.KeyboardIsHidden -= OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown -= OnKeyboardIsShown;
        }

        /// <summary>
        /// The handlers need BindingContext set to this view model type before keyboard events
        /// fire; otherwise the cast or the property set throws.
        /// </summary>
        ResetPasswordBasePageViewModel ViewModel => (ResetPasswordBasePageViewModel) BindingContext;
    }
}
