/*
 * Login screen code-behind that hides the navigation bar and reacts to keyboard events from an
 * injected helper. A shown keyboard clears the view model's login-button flag and, on Android
 * only, shows TransparentLabel; a hidden keyboard reverses both. Handlers are attached in
 * OnAppearing and detached in OnDisappearing, so they only run while the page is displayed.
 */
using System;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage
    {
        /// <summary>
        /// Casts BindingContext on every access, so a context of another type throws
        /// InvalidCastException.
        /// </summary>
        LoginBasePageViewModel ViewModel => (LoginBasePageViewModel) BindingContext;
        readonly IKeyboardHelper _keyboardHelper;

        public LoginPage(IKeyboardHelper keyboardHelper)
        {
            _keyboardHelper = keyboardHelper;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        
        void OnKeyboardIsShown(object sender, System.EventArgs e)
        {
            ViewModel.CanPressLoginButton = false;
            if (Device.RuntimePlatform == Device.Android)
            {
                TransparentLabel.IsVisible = true;
            }
        }
        
        void OnKeyboardIsHidden(object sender,EventArgs e)
        {
            ViewModel.CanPressLoginButton = true;
            if (Device.RuntimePlatform == Device.Android)
            {
                TransparentLabel.IsVisible = false;
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each subscription here must be matched by the removal in OnDisappearing, or repeated
            // appearances would stack duplicate handlers.
            _keyboardHelper.KeyboardIsHidden += OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown += OnKeyboardIsShown;
        }
        
        
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _keyboardHelper.KeyboardIsHidden -= OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown -= OnKeyboardIsShown;
        }
        
    }
}
