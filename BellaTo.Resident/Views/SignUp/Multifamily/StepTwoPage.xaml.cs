/*
 * Disables the sign-up button while the on-screen keyboard is open and, on Android, shows
 * TransparentLabel for that time. Keyboard events come from the injected helper, and the page
 * listens to them only between appearing and disappearing.
 */
using BellaTo.Resident.ViewModels.SignUp.Multifamily;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Utils.Helpers.Abstract;

namespace BellaTo.Resident.Views.SignUp.Multifamily
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepTwoPage : ContentPage
    {
        IKeyboardHelper _keyboardHelper;

        public StepTwoPage(IKeyboardHelper keyboardHelper)
        {
            _keyboardHelper = keyboardHelper;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Hard cast: the keyboard handlers need BindingContext to be a StepTwoPageViewModel, and a
        /// null context makes them throw.
        /// </summary>
        private StepTwoPageViewModel ViewModel
        {
            get { return (StepTwoPageViewModel)BindingContext; }
        }





        #region Keyboard Show/Hide


        void OnKeyboardIsShown(System.Object sender, System.EventArgs e)
        {
            ViewModel.CanPressSignUpButton = false;
            if (Device.RuntimePlatform == Device.Android)
            {
                TransparentLabel.IsVisible = true;
            }
        }

        void OnKeyboardIsHidden(System.Object sender, System.EventArgs e)
        {
            ViewModel.CanPressSignUpButton = true;

            if(Device.RuntimePlatform == Device.Android)
            {
                TransparentLabel.IsVisible = false;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribing here and unsubscribing in OnDisappearing keeps each new appearance from
            // adding a second copy of both handlers.
            _keyboardHelper.KeyboardIsHidden += OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown += OnKeyboardIsShown;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _keyboardHelper.KeyboardIsHidden -= OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown -= OnKeyboardIsShown;
        }
        #endregion
    }
}
