/*
 * Lets the user pick a profile photo, which is stored on the view model and previewed, and
 * disables continuing while the on-screen keyboard is open. Keyboard handlers are attached in
 * OnAppearing and removed in OnDisappearing, so they react only while the page is displayed. The
 * view model comes from casting BindingContext, which must be a StepOneBasePageViewModel.
 */
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels.SignUp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.SignUp.Commercial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepOnePage : ContentPage
    {
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IChoosePhotoInteractor _choosePhotoInteractor;

        public StepOnePage(IChoosePhotoInteractor choosePhotoInteractor, IKeyboardHelper keyboardHelper)
        {
            _choosePhotoInteractor = choosePhotoInteractor;
            _keyboardHelper = keyboardHelper;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void OnKeyboardIsShown(object sender, EventArgs e)
        {
            // Continuing is blocked while typing and is re-enabled only by OnKeyboardIsHidden.
            ViewModel.CanPressContinueButton = false;

            if (Device.RuntimePlatform == Device.Android)
            {
                TransparentLabel.IsVisible = true;
            }
        }

        private void OnKeyboardIsHidden(object sender, EventArgs e)
        {
            ViewModel.CanPressContinueButton = true;

            if (Device.RuntimePlatform == Device.Android)
            {
                TransparentLabel.IsVisible = false;
            }
        }

        private async void OnChoosePhoto(object sender, EventArgs e)
        {
            var photo = await _choosePhotoInteractor.ChoosePhoto();
            // A null result means no photo was picked, so the stored photo and preview stay as
            // they were.
            if (photo == null) return;

            ViewModel.ProfilePhotoFile = photo;
            // GetStream is passed as a factory, so the stream is opened when the image loads.
            profileImage.Source = ImageSource.FromStream(photo.GetStream);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _keyboardHelper.KeyboardIsHidden += OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown += OnKeyboardIsShown;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Pairs with OnAppearing so handlers are not attached twice when the page reappears.
            _keyboardHelper.KeyboardIsHidden -= OnKeyboardIsHidden;
            _keyboardHelper.KeyboardIsShown -= OnKeyboardIsShown;
        }

        /// <summary>
        /// A BindingContext of another type makes this cast throw.
        /// </summary>
        private StepOneBasePageViewModel ViewModel => (StepOneBasePageViewModel)BindingContext;
    }
}
