/*
 * Lets the user pick a photo through the injected interactor and hands it to the bound view model.
 * When the view model reports a MediaFile change, the page copies the file's path into ImagePath.
 * While the page is shown, the Android soft keyboard pans the window instead of resizing it.
 */
using System;
using System.ComponentModel;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Resident.ViewModels.Feed;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;

namespace BellaTo.Resident.Views.Feed
{
    public partial class UploadPostPage : ContentPage
    {
        /// <summary>
        /// Null when the binding context is missing or of another type, so every use below checks
        /// it first.
        /// </summary>
        private UploadPostPageViewModel ViewModel => BindingContext as UploadPostPageViewModel;
        private IChoosePhotoInteractor _choosePhotoInteractor;
        
        public UploadPostPage(IChoosePhotoInteractor choosePhotoInteractor)
        {
              _choosePhotoInteractor = choosePhotoInteractor;
            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
        }

        async void OnUploadButtonClicked(object sender, EventArgs e)
        {
            MediaFile mediaFile = await _choosePhotoInteractor.ChoosePhoto();

            // A null pick leaves the current MediaFile and image untouched.
            if (mediaFile != null &&ViewModel != null)
            {
                ViewModel.MediaFile = mediaFile;
           }

        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModelPropertyChanged;
            }
        }

        void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        { 
            if(e.PropertyName=="MediaFile"&& ViewModel.MediaFile != null){
               ViewModel.ImagePath=ViewModel.MediaFile.Path; // Setting Image Path
            }
        }
        
         protected override void OnAppearing()
        {
            base.OnAppearing();
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Switches back to Resize on leaving, so the Pan setting holds only while this page is
            // visible.
            Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
        }

    }
}
