using System;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels.SignUp;
using Plugin.Media.Abstractions;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views.SignUp.Commercial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepTwoPage : ContentPage
    {
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IChoosePhotoInteractor _choosePhotoInteractor;

        public StepTwoPage(IChoosePhotoInteractor choosePhotoInteractor, IKeyboardHelper keyboardHelper)
        {
            _choosePhotoInteractor = choosePhotoInteractor;
            _keyboardHelper = keyboardHelper;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void OnKeyboardIsShown(object sender, EventArgs e)
        {
            ViewModel.CanPressSignUpButton = false;
        }

        private void OnKeyboardIsHidden(object sender, EventArgs e)
        {
            ViewModel.CanPressSignUpButton = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
            }
        }

        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only a non-null photo replaces the preview, so clearing the photo keeps the last
            // image shown.
            if (e.PropertyName == nameof(ViewModel.ProfilePhotoFile) && ViewModel.ProfilePhotoFile != null)
            {
                // The method group is passed as a stream factory, so the image source can open a
                // fresh stream each time it loads rather than sharing one stream.
                profileImage.Source = ImageSource.FromStream(ViewModel.ProfilePhotoFile.GetStream);
            }
        }

        private async void OnChoosePhoto(object sender, EventArgs e)
        {
            var file = await _choosePhotoInteractor.ChoosePhoto();

            // A null result leaves any earlier photo in place.
            if (file != null)
            {
                ViewModel.ProfilePhotoFile = file;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Keyboard events are attached only while the page is visible and detached in
            // OnDisappearing, so a page in the background never changes the sign-up button.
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
        /// This is null when the binding context is a different type, and the keyboard handlers do
        /// not check for that.
        /// </summary>
        private StepTwoBasePageViewModel ViewModel => BindingContext as StepTwoBasePageViewModel;
    }
}
