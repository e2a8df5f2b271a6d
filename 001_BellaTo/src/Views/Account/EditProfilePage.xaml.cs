using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using System;
using BellaTo.ViewModels.Account;
using Rg.Plugins.Popup.Extensions;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Helpers.Abstract;
using Plugin.Media.Abstractions;

namespace BellaTo.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        IChoosePhotoInteractor _choosePhotoInteractor;
        IKeyboardHelper _keyboardHelper;

        public EditProfilePage(IChoosePhotoInteractor choosePhotoInteractor, IKeyboardHelper keyboardHelper)
        {
            _choosePhotoInteractor = choosePhotoInteractor;
            _keyboardHelper = keyboardHelper;

            InitializeComponent();
            
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Subscribe to the new binding context so photo changes reach the image.
            if (ViewModel != null)
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
        }      

        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProfilePhotoFile")
            {
                // If the photo is set back to null, the image already shown stays.
                if (ViewModel.ProfilePhotoFile != null)
                {
                    // GetStream is passed as a Func<Stream>, not called here, so ImageSource opens
                    // the stream itself when it loads the image. This shows the chosen photo at
                    // once.
                    profileImage.Source = ImageSource.FromStream(ViewModel.ProfilePhotoFile.GetStream);
                }
            }
        }

        private EditPessonalInfoPageBaseViewModel ViewModel {
            get {
                // Null when BindingContext is missing or of another type.
                return BindingContext as EditPessonalInfoPageBaseViewModel;
            }
        }

        private async void OnChoosePhoto(object sender, EventArgs e)
        {
            var photo = await _choosePhotoInteractor.ChoosePhoto();

            // A null photo leaves the current one unchanged. The view model check covers a page
            // that has no matching binding context.
            if (photo != null && ViewModel != null) {
                ViewModel.ProfilePhotoFile = photo;
            }
        }

        private void SecondToolbarButtonClicked(object sender, EventArgs e)
        {
            _keyboardHelper.HideKeyboard();
        }
    }
}
