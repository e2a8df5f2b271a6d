/*
 * Builds the profile editing screen in code and links it to its view model. InitializeComponent
 * first fills the page's resources with converters and a label style, then lays out the photo,
 * name, email, gender, phone, birthday and work fields. Each field binds to a value, a validate
 * command and its first validation error. Tapping the photo runs the chooser and stores the result
 * in the view model, whose ProfilePhotoFile change then replaces the displayed image. The title
 * view's Save button runs UpdateProfileCommand and also hides the keyboard.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using System;
using BellaTo.ViewModels.Account;
using Rg.Plugins.Popup.Extensions;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Helpers.Abstract;
using Plugin.Media.Abstractions;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using BellaTo.Behaviors;
using BellaTo.Controls;
using BellaTo.Converters;
using BellaTo.Utils.Enums;
using Xamarin.Forms.Internals;
using BellaTo.Utils;
using BellaTo.ViewModels;

namespace BellaTo.Views.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : ContentPage
    {
        /// <summary>
        /// Both services come from the constructor: the chooser supplies the picked photo, and the
        /// helper hides the keyboard on Save.
        /// </summary>
        IChoosePhotoInteractor _choosePhotoInteractor;
        IKeyboardHelper _keyboardHelper;
        /// <summary>
        /// Created in InitializeComponent; ViewModelPropertyChanged later sets its Source directly
        /// when a new photo file arrives.
        /// </summary>
        CachedImage profileImage;
        Label imageError;
        Label genderError;

        public EditProfilePage(IChoosePhotoInteractor choosePhotoInteractor, IKeyboardHelper keyboardHelper)
        {
            _choosePhotoInteractor = choosePhotoInteractor;
            _keyboardHelper = keyboardHelper;

            // Must run before any handler can fire, since it creates profileImage, which
            // ViewModelPropertyChanged writes to.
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
            // Only the photo file is handled here; every other property reaches the page through
            // the bindings set in InitializeComponent.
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

        /// <summary>
        /// Runs from the tap gesture on the photo grid.
        /// </summary>
        private async void OnChoosePhoto(object sender, EventArgs e)
        {
            var photo = await _choosePhotoInteractor.ChoosePhoto();

            // A null photo leaves the current one unchanged. The view model check covers a page
            // that has no matching binding context.
            if (photo != null && ViewModel != null) {
                // When the view model reports this change, ViewModelPropertyChanged turns the file
                // into the image's new source.
                ViewModel.ProfilePhotoFile = photo;
            }
        }

        private void SecondToolbarButtonClicked(object sender, EventArgs e)
        {
            // Only hides the keyboard; saving itself goes through UpdateProfileCommand, bound to
            // the same button.
            _keyboardHelper.HideKeyboard();
        }

        /// <summary>
        /// Resources is assigned before anything else so that FindStaticResource sees the
        /// converters and styles added here. The three named elements are registered in the name
        /// scope at the end, after the content exists.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;

            var imageSourceNullConverter = new ImageSourceNullConverter();
            var firstValidationErrorConverter = new FirstValidationErrorConverter();
            resources.Add("ImageSourceNullConverter", imageSourceNullConverter);
            resources.Add("FirstValidationErrorConverter", firstValidationErrorConverter);

            var genderToBackgroundColorConverter = new GenderToBackgroundColorConverter
            {
                ActiveBackgroundColor = (Color)FindStaticResource("UnderscoreColor"),
                InactiveBackgroundColor = Color.White
            };
            resources.Add("GenderToBackgroundColorConverter", genderToBackgroundColorConverter);

            var genderToTextColorConverter = new GenderToTextColorConverter
            {
                ActiveBackgroundColor = Color.White,
                InactiveBackgroundColor = (Color)FindStaticResource("UnselectedItemColor")
            };
            resources.Add("GenderToTextColorConverter", genderToTextColorConverter);

            var genderToBorderColorConverter = new GenderToBorderColorConverter
            {
                ActiveBackgroundColor = (Color)FindStaticResource("UnderscoreColor"),
                InactiveBackgroundColor = (Color)FindStaticResource("UnselectedItemColor")
            };
            resources.Add("GenderToBorderColorConverter", genderToBorderColorConverter);

            var genderToImageSourceConverter = new GenderToImageSourceConverter
            {
                FemaleImageName = "edit_female",
                MaleImageName = "edit_male",
                OtherImageName = "edit_other"
            };
            resources.Add("GenderToImageSourceConverter", genderToImageSourceConverter);

            var labelPlaceHolderStyle = new Style(typeof(Label));
            labelPlaceHolderStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("TextColor") });
            labelPlaceHolderStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 11d });
            labelPlaceHolderStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("Regular") });
            resources.Add("labelPlaceHolderStyle", labelPlaceHolderStyle);

            BackgroundColor = Color.White;

            var titleView = new CustomNavigationTitleView();
            titleView.SetValue(CustomNavigationTitleView.SecondToolbarButtonTextProperty, "Save");
            titleView.SetBinding(CustomNavigationTitleView.SecondToolbarButtonCommandProperty, new Binding("UpdateProfileCommand"));
            titleView.SecondButtonClicked += SecondToolbarButtonClicked;
            NavigationPage.SetTitleView(this, titleView);

            var stackLayout = new StackLayout
            {
                Spacing = 5d,
                Margin = new Thickness(30d, 0d, 30d, 0d)
            };

            var photoGrid = new Grid
            {
                Margin = new Thickness(0d, 20d, 0d, 10d),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 100d,
                HeightRequest = 100d
            };
            var photoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            photoTap.Tapped += OnChoosePhoto;
            photoGrid.GestureRecognizers.Add(photoTap);

            profileImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 100d,
                HeightRequest = 100d,
                ErrorPlaceholder = ImageSource.FromFile("edit_profile_photo"),
                LoadingPlaceholder = ImageSource.FromFile("edit_profile_photo")
            };
            profileImage.SetBinding(CachedImage.SourceProperty, new Binding("ImagePath", converter: imageSourceNullConverter, converterParameter: "edit_profile_photo"));
            profileImage.Transformations.Add(new CircleTransformation());
            photoGrid.Children.Add(profileImage);

            photoGrid.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 25d,
                HeightRequest = 25d,
                Margin = new Thickness(2d),
                Source = ImageSource.FromFile("edit_change_photo")
            });
            stackLayout.Children.Add(photoGrid);

            imageError = new Label
            {
                MaxLines = 2,
                TextColor = (Color)FindStaticResource("ErrorTextColor"),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 11d,
                FontFamily = (string)FindStaticResource("Medium"),
                Margin = new Thickness(0d, 2d, 0d, 2d)
            };
            imageError.SetBinding(Label.TextProperty, new Binding("ImageErrorText"));
            stackLayout.Children.Add(imageError);

            stackLayout.Children.Add(new Label { Text = "First Name*", Style = labelPlaceHolderStyle });
            var firstNameEntry = new ImageEntry
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindStaticResource("TextColor")
            };
            firstNameEntry.SetBinding(ImageEntry.TextProperty, new Binding("FirstName.Value"));
            firstNameEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateFirstNameCommand"));
            firstNameEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("FirstName.Errors", converter: firstValidationErrorConverter));
            firstNameEntry.UnderscoreColor = (Color)FindStaticResource("UnderscoreColor");
            stackLayout.Children.Add(firstNameEntry);

            stackLayout.Children.Add(new Label { Text = "Last Name*", Style = labelPlaceHolderStyle });
            var lastNameEntry = new ImageEntry { HorizontalOptions = LayoutOptions.CenterAndExpand };
            lastNameEntry.SetBinding(ImageEntry.TextProperty, new Binding("LastName.Value"));
            lastNameEntry.TextColor = (Color)FindStaticResource("TextColor");
            lastNameEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateLastNameCommand"));
            lastNameEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("LastName.Errors", converter: firstValidationErrorConverter));
            lastNameEntry.UnderscoreColor = (Color)FindStaticResource("UnderscoreColor");
            stackLayout.Children.Add(lastNameEntry);

            stackLayout.Children.Add(new Label { Text = "Email*", Style = labelPlaceHolderStyle });
            var emailEntry = new ImageEntry { HorizontalOptions = LayoutOptions.CenterAndExpand };
            emailEntry.SetValue(ImageEntry.KeyboardProperty, Keyboard.Email);
            emailEntry.SetBinding(ImageEntry.TextProperty, new Binding("Email.Value"));
            emailEntry.TextColor = (Color)FindStaticResource("TextColor");
            emailEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateEmailCommand"));
            emailEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("Email.Errors", converter: firstValidationErrorConverter));
            emailEntry.UnderscoreColor = (Color)FindStaticResource("UnderscoreColor");
            stackLayout.Children.Add(emailEntry);

            stackLayout.Children.Add(new Label { Text = "Choose Your Gender", Style = labelPlaceHolderStyle });
            var genderPicker = new GenderPicker { Margin = new Thickness(0d, 0d, 0d, 10d) };
            genderPicker.SetBinding(GenderPicker.FemaleBorderColorProperty, new Binding("Gender", converter: genderToBorderColorConverter, converterParameter: Gender.Female));
            genderPicker.SetBinding(GenderPicker.FemaleBackgroundColorProperty, new Binding("Gender", converter: genderToBackgroundColorConverter, converterParameter: Gender.Female));
            genderPicker.SetBinding(GenderPicker.FemaleImageSourceProperty, new Binding("Gender", converter: genderToImageSourceConverter, converterParameter: Gender.Female));
            genderPicker.SetBinding(GenderPicker.FemaleTextColorProperty, new Binding("Gender", converter: genderToTextColorConverter, converterParameter: Gender.Female));
            genderPicker.SetBinding(GenderPicker.MaleBorderColorProperty, new Binding("Gender", converter: genderToBorderColorConverter, converterParameter: Gender.Male));
            genderPicker.SetBinding(GenderPicker.MaleBackgroundColorProperty, new Binding("Gender", converter: genderToBackgroundColorConverter, converterParameter: Gender.Male));
            genderPicker.SetBinding(GenderPicker.MaleImageSourceProperty, new Binding("Gender", converter: genderToImageSourceConverter, converterParameter: Gender.Male));
            genderPicker.SetBinding(GenderPicker.MaleTextColorProperty, new Binding("Gender", converter: genderToTextColorConverter, converterParameter: Gender.Male));
            genderPicker.SetBinding(GenderPicker.OtherBorderColorProperty, new Binding("Gender", converter: genderToBorderColorConverter, converterParameter: Gender.Other));
            genderPicker.SetBinding(GenderPicker.OtherBackgroundColorProperty, new Binding("Gender", converter: genderToBackgroundColorConverter, converterParameter: Gender.Other));
            genderPicker.SetBinding(GenderPicker.OtherImageSourceProperty, new Binding("Gender", converter: genderToImageSourceConverter, converterParameter: Gender.Other));
            genderPicker.SetBinding(GenderPicker.OtherTextColorProperty, new Binding("Gender", converter: genderToTextColorConverter, converterParameter: Gender.Other));
            genderPicker.SetBinding(GenderPicker.GenderProperty, new Binding("Gender"));
            stackLayout.Children.Add(genderPicker);

            genderError = new Label
            {
                MaxLines = 2,
                TextColor = (Color)FindStaticResource("ErrorTextColor"),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 11d,
                FontFamily = (string)FindStaticResource("Medium"),
                Margin = new Thickness(0d, 2d, 0d, 2d)
            };
            genderError.SetBinding(Label.TextProperty, new Binding("GenderErrorText"));
            stackLayout.Children.Add(genderError);

            stackLayout.Children.Add(new Label { Text = "Phone number*", Style = labelPlaceHolderStyle });
            var phoneNumberEntry = new ImageEntry { HorizontalOptions = LayoutOptions.CenterAndExpand };
            phoneNumberEntry.SetValue(ImageEntry.KeyboardProperty, Keyboard.Numeric);
            phoneNumberEntry.SetBinding(ImageEntry.TextProperty, new Binding("PhoneNumber.Value"));
            phoneNumberEntry.TextColor = (Color)FindStaticResource("TextColor");
            phoneNumberEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidatePhoneNumberCommand"));
            phoneNumberEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("PhoneNumber.Errors", converter: firstValidationErrorConverter));
            phoneNumberEntry.UnderscoreColor = (Color)FindStaticResource("UnderscoreColor");
            phoneNumberEntry.Behaviors.Add(new NumericValidationBehavior());
            stackLayout.Children.Add(phoneNumberEntry);

            stackLayout.Children.Add(new Label { Text = "Birthday", Style = labelPlaceHolderStyle });
            var birthdayEntry = new ImageEntry { HorizontalOptions = LayoutOptions.CenterAndExpand };
            birthdayEntry.SetValue(ImageEntry.KeyboardProperty, Keyboard.Numeric);
            birthdayEntry.SetBinding(ImageEntry.TextProperty, new Binding("Birthday.Value"));
            birthdayEntry.TextColor = (Color)FindStaticResource("TextColor");
            birthdayEntry.SetValue(ImageEntry.PlaceholderProperty, "MM/DD/YYYY");
            birthdayEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateBirthdayCommand"));
            birthdayEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("Birthday.Errors", converter: firstValidationErrorConverter));
            birthdayEntry.UnderscoreColor = (Color)FindStaticResource("UnderscoreColor");
            birthdayEntry.Behaviors.Add(new EntryMaskedBehavior { Mask = "XX/XX/XXXX" });
            stackLayout.Children.Add(birthdayEntry);

            stackLayout.Children.Add(new Label { Text = "Where you work", Style = labelPlaceHolderStyle });
            var workEntry = new ImageEntry { HorizontalOptions = LayoutOptions.CenterAndExpand };
            workEntry.SetBinding(ImageEntry.TextProperty, new Binding("Work.Value"));
            workEntry.TextColor = (Color)FindStaticResource("TextColor");
            workEntry.UnderscoreColor = (Color)FindStaticResource("UnderscoreColor");
            workEntry.SetValue(ImageEntry.MaxLengthProperty, 100);
            workEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateWorkCommand"));
            workEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("Work.Errors", converter: firstValidationErrorConverter));
            stackLayout.Children.Add(workEntry);

            Content = new ScrollView { Content = stackLayout };

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterElementName(nameScope, "profileImage", profileImage);
            RegisterElementName(nameScope, "imageError", imageError);
            RegisterElementName(nameScope, "genderError", genderError);
        }

        /// <summary>
        /// Registering the name lets FindByName on this page return the element.
        /// </summary>
        private static void RegisterElementName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only unset ones take the registered name.
            if (element.StyleId == null)
                element.StyleId = name;
        }

        private object FindStaticResource(string key)
        {
            // The page's own dictionary is checked first, so a key added here shadows the
            // application-wide one; a key missing from both makes the Application lookup throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Loads the XAML first, since the named elements exist only after it runs; looking them up
        /// any earlier returns null.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::BellaTo.Views.Account.EditProfilePage));
            profileImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FFImageLoading.Forms.CachedImage>(this, "profileImage");
            imageError = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "imageError");
            genderError = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(this, "genderError");
        }
    }
}
