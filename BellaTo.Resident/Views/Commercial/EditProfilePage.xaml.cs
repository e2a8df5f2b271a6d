using System;
using FFImageLoading;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels.Account;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.Commercial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        /// <summary>
        /// Supplies the photo in OnChoosePhoto; a null result leaves the view model's photo as it
        /// was.
        /// </summary>
        private readonly IChoosePhotoInteractor _choosePhotoInteractor;
        /// <summary>
        /// Raises the keyboard shown and hidden events that toggle TransparentLabel, and dismisses
        /// the keyboard for the second toolbar button.
        /// </summary>
        private readonly IKeyboardHelper _keyboardHelper;

        public EditProfilePage(IChoosePhotoInteractor choosePhotoInteractor, IKeyboardHelper keyboardHelper)
        {
            _choosePhotoInteractor = choosePhotoInteractor;
            _keyboardHelper = keyboardHelper;
            InitializeComponent();

            // Hides the navigation bar's back button on this page.
            NavigationPage.SetHasBackButton(this, false);
        }

        private void OnKeyboardIsShown(object sender, EventArgs e)
        {
            // Only on Android is the label shown while the keyboard is up; on other platforms both
            // keyboard handlers change nothing.
            if (Device.RuntimePlatform == Device.Android) TransparentLabel.IsVisible = true;
        }

        private void OnKeyboardIsHidden(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android) TransparentLabel.IsVisible = false;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (ViewModel != null)
            {
                // Subscribes to the new view model so that photo changes on it reach the image on
                // this page.
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
            }
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a non-null ProfilePhotoFile updates the image; setting it to null keeps the
            // previous picture on screen.
            if (e.PropertyName == nameof(ViewModel.ProfilePhotoFile) && ViewModel.ProfilePhotoFile != null)
            {
                // GetStream is passed as a method, not called, so the image source opens the
                // stream when it loads the image.
                profileImage.Source = ImageSource.FromStream(ViewModel.ProfilePhotoFile.GetStream);
            }
        }

        private async void OnChoosePhoto(object sender, EventArgs e)
        {
            var photoFile = await _choosePhotoInteractor.ChoosePhoto();
            if (photoFile != null)
            {
                // The image is not set here; it changes through ViewModelPropertyChanged when the
                // view model reports this property's change.
                ViewModel.ProfilePhotoFile = photoFile;
            }
        }

        private void SecondToolbarButtonClicked(object sender, EventArgs e)
        {
            _keyboardHelper.HideKeyboard();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Paired with the removals in OnDisappearing, so the helper drives this page's
            // handlers only while the page is on screen.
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
        /// This is null when the binding context is any other type. OnBindingContextChanged checks for that, but
        /// OnChoosePhoto does not.
        /// </summary>
        private EditPessonalInfoPageBaseViewModel ViewModel => BindingContext as EditPessonalInfoPageBaseViewModel;
    }
}
