/*
 * Builds the second sign-up step in code and binds its photo preview, gender picker, work, phone
 * and birthday entries, sign-up button and terms links to a StepTwoBasePageViewModel in the
 * binding context. The constructor stores the photo and keyboard helpers, then InitializeComponent
 * creates every element and fills the view fields. A tap on the photo asks the interactor for a
 * file and stores it on the view model, and the property-changed handler copies it into the
 * circular preview. While the page is shown, keyboard events turn CanPressSignUpButton off when
 * the keyboard appears and back on when it hides.
 */
using System;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.ViewModels.SignUp;
using Plugin.Media.Abstractions;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using BellaTo.Behaviors;
using BellaTo.Controls;
using BellaTo.Converters;
using BellaTo.Utils.Enums;

namespace BellaTo.Resident.Views.SignUp.Commercial
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepTwoPage : ContentPage
    {
        /// <summary>
        /// Its KeyboardIsShown and KeyboardIsHidden events are the only source of changes to
        /// CanPressSignUpButton in this page.
        /// </summary>
        private readonly IKeyboardHelper _keyboardHelper;
        private readonly IChoosePhotoInteractor _choosePhotoInteractor;
        /// <summary>
        /// Set by InitializeComponent and handed to the gender error label's ScrollToLabelBehavior
        /// as the view it scrolls.
        /// </summary>
        ScrollView scrollView;
        /// <summary>
        /// Starts on the ProfilePhoto image with a circle crop, and its Source is replaced whenever
        /// the view model gets a non-null photo.
        /// </summary>
        CachedImage profileImage;
        Label genderError;
        Label TransparentLabel;

        public StepTwoPage(IChoosePhotoInteractor choosePhotoInteractor, IKeyboardHelper keyboardHelper)
        {
            _choosePhotoInteractor = choosePhotoInteractor;
            _keyboardHelper = keyboardHelper;
            // Builds the whole view tree, and its FindResource calls read styles, colours and
            // fonts from Application.Current.Resources, so those keys must already be loaded.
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
                // This subscription lets ViewModelPropertyChanged refresh profileImage when
                // ProfilePhotoFile is set.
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
            // Assigning ProfilePhotoFile below is what drives the preview, through
            // ViewModelPropertyChanged, once the view model reports the change.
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

        /// <summary>
        /// Builds the page in code; the page's converters go into Resources first so FindResource
        /// can find them before any element is created.
        /// </summary>
        private void InitializeComponent() {
            var firstValidationErrorConverter = new FirstValidationErrorConverter();
            var signUpButtonActionToButtonTextConverter = new SignUpButtonActionToButtonTextConverter();
            var signUpButtonActionToButtonTextColorConverter = new SignUpButtonActionToButtonTextColorConverter();
            var signUpButtonActionToButtonBackgroundColorConverter = new SignUpButtonActionToButtonBackgroundColorConverter();
            var genderToBackgroundColorConverter = new GenderToBackgroundColorConverter {
                ActiveBackgroundColor = Color.White,
                InactiveBackgroundColor = Color.Transparent
            };
            var genderToTextColorConverter = new GenderToTextColorConverter {
                ActiveBackgroundColor = (Color)FindResource("TextColor"),
                InactiveBackgroundColor = Color.FromHex("#93959C")
            };
            var genderToBorderColorConverter = new GenderToBorderColorConverter {
                ActiveBackgroundColor = Color.White,
                InactiveBackgroundColor = Color.FromHex("#A8A9AA")
            };
            var genderToImageSourceConverter = new GenderToImageSourceConverter {
                FemaleImageName = "female",
                MaleImageName = "male",
                OtherImageName = "other"
            };

            Resources = new ResourceDictionary();
            Resources.Add("FirstValidationErrorConverter", firstValidationErrorConverter);
            Resources.Add("SignUpButtonActionToButtonTextConverter", signUpButtonActionToButtonTextConverter);
            Resources.Add("SignUpButtonActionToButtonTextColorConverter", signUpButtonActionToButtonTextColorConverter);
            Resources.Add("SignUpButtonActionToButtonBackgroundColorConverter", signUpButtonActionToButtonBackgroundColorConverter);
            Resources.Add("GenderToBackgroundColorConverter", genderToBackgroundColorConverter);
            Resources.Add("GenderToTextColorConverter", genderToTextColorConverter);
            Resources.Add("GenderToBorderColorConverter", genderToBorderColorConverter);
            Resources.Add("GenderToImageSourceConverter", genderToImageSourceConverter);

            SetValue(Page.BackgroundImageProperty, "Background.jpg");

            var rootGrid = new Grid {
                RowSpacing = 0,
                Margin = new Thickness(0, 45, 0, 0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            // Header with back navigation and title
            var headerGrid = new Grid {
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });

            var backImage = new Image {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(16, 0, 0, 0),
                Source = "Back"
            };
            Grid.SetColumn(backImage, 0);
            var backImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            backImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoBackCommand"));
            backImage.GestureRecognizers.Add(backImageTap);
            headerGrid.Children.Add(backImage);

            var backArea = new BoxView {
                Margin = new Thickness(-7, 0, 0, 0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(backArea, 1);
            var backAreaTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            backAreaTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoBackCommand"));
            backArea.GestureRecognizers.Add(backAreaTap);
            headerGrid.Children.Add(backArea);

            var titleLabel = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontSize = 20,
                Margin = new Thickness(0, 0, 0, 0),
                FontFamily = (string)FindResource("Bold"),
                Text = "Sign Up"
            };
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            headerGrid.Children.Add(titleLabel);

            rootGrid.Children.Add(headerGrid);

            scrollView = new ScrollView { HorizontalOptions = LayoutOptions.Start };
            Grid.SetRow(scrollView, 1);

            var contentStack = new StackLayout { Spacing = 0 };

            var stepLabel = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Margin = new Thickness(0, 10, 0, 0),
                FontSize = 12,
                FontFamily = (string)FindResource("SemiBold")
            };
            stepLabel.SetBinding(Label.TextProperty, new Binding("TotalStepsCount", stringFormat: "Step 2 of {0}"));
            contentStack.Children.Add(stepLabel);

            // Profile photo
            var photoGrid = new Grid {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 100,
                HeightRequest = 100,
                Margin = new Thickness(0, 30)
            };
            var photoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            photoTap.Tapped += OnChoosePhoto;
            photoGrid.GestureRecognizers.Add(photoTap);

            profileImage = new CachedImage {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 100,
                HeightRequest = 100,
                Source = "ProfilePhoto"
            };
            profileImage.Transformations.Add(new CircleTransformation());
            photoGrid.Children.Add(profileImage);

            var changePhotoImage = new Image {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(2),
                Source = "ChangePhoto"
            };
            photoGrid.Children.Add(changePhotoImage);
            contentStack.Children.Add(photoGrid);

            // Gender
            var genderLabel = new Label {
                Margin = new Thickness(30, 0, 0, 10),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 13,
                FontFamily = (string)FindResource("Regular"),
                Text = "Choose Your Gender"
            };
            contentStack.Children.Add(genderLabel);

            var genderPicker = new GenderPicker { Margin = new Thickness(30, 0, 30, 15) };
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
            contentStack.Children.Add(genderPicker);

            genderError = new Label {
                MaxLines = 2,
                TextColor = (Color)FindResource("ErrorTextColor"),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 11,
                FontFamily = (string)FindResource("Medium"),
                Margin = new Thickness(0, 2, 0, 2)
            };
            genderError.SetBinding(Label.TextProperty, new Binding("GenderErrorText"));
            genderError.Behaviors.Add(new ScrollToLabelBehavior {
                ScrollView = scrollView,
                ScrollTo = genderError
            });
            contentStack.Children.Add(genderError);

            // Workplace
            var workEntry = new ImageEntry {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 15, 30, 15)
            };
            workEntry.SetValue(ImageEntry.PlaceholderProperty, "Where You Work");
            workEntry.SetBinding(ImageEntry.TextProperty, new Binding("Work.Value"));
            workEntry.SetValue(ImageEntry.MaxLengthProperty, 100);
            workEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateWorkCommand"));
            workEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("Work.Errors", converter: firstValidationErrorConverter));
            workEntry.SetValue(ImageEntry.ImageProperty, "work");
            workEntry.SetValue(ImageEntry.UnderscoreColorProperty, Color.White);
            contentStack.Children.Add(workEntry);

            // Phone number
            var phoneEntry = new ImageEntry {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 30, 15)
            };
            phoneEntry.SetValue(ImageEntry.PlaceholderProperty, "Phone Number*");
            phoneEntry.SetValue(ImageEntry.KeyboardProperty, Keyboard.Telephone);
            phoneEntry.SetBinding(ImageEntry.TextProperty, new Binding("PhoneNumber.Value"));
            phoneEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidatePhoneNumberCommand"));
            phoneEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("PhoneNumber.Errors", converter: firstValidationErrorConverter));
            phoneEntry.SetValue(ImageEntry.ImageProperty, "phone");
            phoneEntry.SetValue(ImageEntry.UnderscoreColorProperty, Color.White);
            phoneEntry.Behaviors.Add(new NumericValidationBehavior());
            contentStack.Children.Add(phoneEntry);

            // Birthday
            var birthdayLabel = new Label {
                Margin = new Thickness(30, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 13,
                FontFamily = (string)FindResource("Regular"),
                Text = "Birthday"
            };
            contentStack.Children.Add(birthdayLabel);

            var birthdayEntry = new ImageEntry {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 30, 15)
            };
            birthdayEntry.SetValue(ImageEntry.PlaceholderProperty, "MM/DD/YYYY");
            birthdayEntry.SetValue(ImageEntry.KeyboardProperty, Keyboard.Numeric);
            birthdayEntry.SetBinding(ImageEntry.TextProperty, new Binding("Birthday.Value"));
            birthdayEntry.SetBinding(ImageEntry.ValidateCommandProperty, new Binding("ValidateBirthdayCommand"));
            birthdayEntry.SetBinding(ImageEntry.ErrorTextProperty, new Binding("Birthday.Errors", converter: firstValidationErrorConverter));
            birthdayEntry.SetValue(ImageEntry.ImageProperty, "calendar");
            birthdayEntry.SetValue(ImageEntry.UnderscoreColorProperty, Color.White);
            birthdayEntry.Behaviors.Add(new EntryMaskedBehavior { Mask = "XX/XX/XXXX" });
            contentStack.Children.Add(birthdayEntry);

            // Sign up button
            var signUpButton = new Button {
                Style = (Style)FindResource("buttonStyle"),
                Margin = new Thickness(50, 0, 50, 20),
                HeightRequest = 46,
                BorderColor = Color.White,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            signUpButton.SetBinding(Button.TextProperty, new Binding("ButtonAction", converter: signUpButtonActionToButtonTextConverter));
            signUpButton.SetBinding(Button.TextColorProperty, new Binding("ButtonAction", converter: signUpButtonActionToButtonTextColorConverter));
            signUpButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ButtonAction", converter: signUpButtonActionToButtonBackgroundColorConverter));
            signUpButton.SetBinding(Button.CommandProperty, new Binding("SignUpCommand"));
            contentStack.Children.Add(signUpButton);

            // Terms and privacy policy
            var agreeLabel = new Label {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                FontSize = 11,
                FontFamily = (string)FindResource("Regular"),
                Text = global::BellaTo.Resources.Resources.AgreeWith
            };
            agreeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTerms"));
            contentStack.Children.Add(agreeLabel);

            var termsStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0
            };
            termsStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowTerms"));

            var termsLabel = new Label {
                TextDecorations = TextDecorations.Underline,
                TextColor = Color.White,
                Text = global::BellaTo.Resources.Resources.Terms,
                FontFamily = (string)FindResource("Regular"),
                FontSize = 11
            };
            var termsTap = new TapGestureRecognizer();
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TermsOrServiceCommand"));
            termsLabel.GestureRecognizers.Add(termsTap);
            termsStack.Children.Add(termsLabel);

            var andLabel = new Label {
                TextColor = Color.White,
                Text = " & ",
                FontSize = 11,
                FontFamily = (string)FindResource("Regular")
            };
            termsStack.Children.Add(andLabel);

            var policyLabel = new Label {
                TextDecorations = TextDecorations.Underline,
                TextColor = Color.White,
                Text = global::BellaTo.Resources.Resources.Policy,
                FontSize = 11,
                FontFamily = (string)FindResource("Regular"),
                Margin = new Thickness(0, 0, 0, 20)
            };
            var policyTap = new TapGestureRecognizer();
            policyTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PrivacyPoliceCommand"));
            policyLabel.GestureRecognizers.Add(policyTap);
            termsStack.Children.Add(policyLabel);

            contentStack.Children.Add(termsStack);

            TransparentLabel = new Label {
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                HeightRequest = 150
            };
            var showTermsTrigger = new DataTrigger(typeof(Label)) {
                Binding = new Binding("ShowTerms"),
                Value = "True"
            };
            showTermsTrigger.Setters.Add(new Setter {
                Property = VisualElement.HeightRequestProperty,
                Value = 120.0
            });
            TransparentLabel.Triggers.Add(showTermsTrigger);
            contentStack.Children.Add(TransparentLabel);

            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            Content = rootGrid;
        }

        /// <summary>
        /// Looks in page Resources, then falls back to Application.Current.Resources, where a
        /// missing key throws.
        /// </summary>
        private object FindResource(string key) {
            object value;
            // Page Resources is checked first because the converters are stored there. A key such
            // as "TextColor" that isn't in it is read from the application dictionary instead.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
