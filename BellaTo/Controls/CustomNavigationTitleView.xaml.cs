/*
 * Builds a navigation title bar with a back button, an expand area and two toolbar slots, where
 * each slot holds both a text button and an image button. Each bindable property has a static
 * change callback that copies the new value onto the named XAML elements. Setting a slot's text or
 * image also reveals that button, and a slot's enabled flag applies to both of its buttons. A
 * click on either button in a slot raises the slot's event and then runs the slot's command, so
 * the constructor wires the click handlers only after InitializeComponent has created the
 * elements.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomNavigationTitleView : ContentView
    {
        /// <summary>
        /// Raised with the clicked inner button as sender, not this view, and before
        /// FirstToolbarButtonCommand runs.
        /// </summary>
        public event EventHandler<EventArgs> FirstButtonClicked;
        public event EventHandler<EventArgs> SecondButtonClicked;
        /// <summary>
        /// The command is executed with a null parameter, and CanExecute is never consulted, so the
        /// buttons' enabled state comes only from FirstToolbarButtonIsEnabled.
        /// </summary>
        public static readonly BindableProperty FirstToolbarButtonCommandProperty = BindableProperty.Create(nameof(FirstToolbarButtonCommand), typeof(ICommand), typeof(CustomNavigationTitleView), null,BindingMode.OneWay);
        public ICommand FirstToolbarButtonCommand
        {
            get { return (ICommand)GetValue(FirstToolbarButtonCommandProperty); }
            set { SetValue(FirstToolbarButtonCommandProperty, value); }
        }
        /// <summary>
        /// Executed by SecondToolbarButtonClicked after SecondButtonClicked, also with a null
        /// parameter and without checking CanExecute.
        /// </summary>
        public static readonly BindableProperty SecondToolbarButtonCommandProperty = BindableProperty.Create(nameof(SecondToolbarButtonCommand), typeof(ICommand), typeof(CustomNavigationTitleView), null, BindingMode.OneWay);
        public ICommand SecondToolbarButtonCommand
        {
            get { return (ICommand)GetValue(SecondToolbarButtonCommandProperty); }
            set { SetValue(SecondToolbarButtonCommandProperty, value); }
        }

        /// <summary>
        /// The default is string.Empty and BindableProperty calls propertyChanged only when the
        /// value changes, so the callback first runs when a path is actually assigned, e.g.
        /// "menu.png".
        /// </summary>
        public static BindableProperty FirstToolbarButtonImageProperty = BindableProperty.Create(nameof(FirstToolbarButtonImage), typeof(string), typeof(CustomNavigationTitleView), string.Empty, BindingMode.TwoWay, propertyChanged: FirstToolbarButtonImageSourcePropertyChanged);
        public string FirstToolbarButtonImage
        {
            // Returns null rather than throwing if the stored value is null.
            get { return GetValue(FirstToolbarButtonImageProperty)?.ToString(); }
            set { SetValue(FirstToolbarButtonImageProperty, value); }
        }
        public static BindableProperty SecondToolbarButtonImageProperty = BindableProperty.Create(nameof(SecondToolbarButtonImage), typeof(string), typeof(CustomNavigationTitleView), string.Empty, BindingMode.TwoWay, propertyChanged: SecondToolbarButtonImageSourcePropertyChanged);
        public string SecondToolbarButtonImage
        {
            get { return GetValue(SecondToolbarButtonImageProperty)?.ToString(); }
            set { SetValue(SecondToolbarButtonImageProperty, value); }
        }
        /// <summary>
        /// A non-empty value reveals firstToolbarButton and sets its text, so a slot can show its
        /// text and image buttons side by side if both properties are set.
        /// </summary>
        public static BindableProperty FirstToolbarButtonTextProperty = BindableProperty.Create(nameof(FirstToolbarButtonText), typeof(string), typeof(CustomNavigationTitleView), string.Empty, BindingMode.TwoWay, propertyChanged: FirstToolbarButtonTextPropertyChanged);

        public string FirstToolbarButtonText
        {

            get { return GetValue(FirstToolbarButtonTextProperty)?.ToString(); }
            set { SetValue(FirstToolbarButtonTextProperty, value); }
        }
        public static BindableProperty SecondToolbarButtonTextProperty = BindableProperty.Create(nameof(SecondToolbarButtonText), typeof(string), typeof(CustomNavigationTitleView), string.Empty, BindingMode.TwoWay, propertyChanged: SecondToolbarButtonTextPropertyChanged);
        public string SecondToolbarButtonText
        {

            get { return GetValue(SecondToolbarButtonTextProperty)?.ToString(); }
            set { SetValue(SecondToolbarButtonTextProperty, value); }
        }
        /// <summary>
        /// Defaults to true, and the callback runs only on a change, so the buttons keep whatever
        /// enabled state the XAML gives them until the property is set to false.
        /// </summary>
        public static BindableProperty FirstToolbarButtonIsEnabledProperty = BindableProperty.Create(nameof(FirstToolbarButtonIsEnabled), typeof(bool), typeof(CustomNavigationTitleView), true, BindingMode.TwoWay, propertyChanged: FirstToolbarButtonIsEnabledPropertyChanged);
        public bool FirstToolbarButtonIsEnabled
        {
            get { return (bool)GetValue(FirstToolbarButtonIsEnabledProperty); }
            set { SetValue(FirstToolbarButtonIsEnabledProperty, value); }
        }
        public static BindableProperty SecondToolbarButtonIsEnabledProperty = BindableProperty.Create(nameof(SecondToolbarButtonIsEnabled), typeof(bool), typeof(CustomNavigationTitleView), true, BindingMode.TwoWay, propertyChanged: SecondToolbarButtonIsEnabledPropertyChanged);
        public bool SecondToolbarButtonIsEnabled
        {
            get { return (bool)GetValue(SecondToolbarButtonIsEnabledProperty); }
            set { SetValue(SecondToolbarButtonIsEnabledProperty, value); }
        }
        /// <summary>
        /// Drives only firstToolbarImageButton; the first slot's text button becomes visible
        /// through FirstToolbarButtonText alone.
        /// </summary>
        public static BindableProperty FirstToolbarButtonIsVisibleProperty = BindableProperty.Create(nameof(FirstToolbarButtonIsVisible), typeof(bool), typeof(CustomNavigationTitleView), true, BindingMode.TwoWay, propertyChanged: FirstToolbarButtonIsVisiblePropertyChanged);
        public bool FirstToolbarButtonIsVisible
        {
            get { return (bool)GetValue(FirstToolbarButtonIsVisibleProperty); }
            set { SetValue(FirstToolbarButtonIsVisibleProperty, value); }
        }
        /// <summary>
        /// One flag drives both backButton and expandArea, so the two are shown or hidden together.
        /// </summary>
        public static BindableProperty BackButtonIsVisibleProperty = BindableProperty.Create(nameof(BackButtonIsVisible), typeof(bool), typeof(CustomNavigationTitleView), true, BindingMode.TwoWay, propertyChanged: BackButtonIsVisiblePropertyChanged);
        public bool BackButtonIsVisible
        {
            get { return (bool)GetValue(BackButtonIsVisibleProperty); }
            set { SetValue(BackButtonIsVisibleProperty, value); }
        }
        /// <summary>
        /// Like BackButtonIsVisible, this applies the same value to backButton and expandArea.
        /// </summary>
        public static BindableProperty BackButtonIsEnabledProperty = BindableProperty.Create(nameof(BackButtonIsEnabled), typeof(bool), typeof(CustomNavigationTitleView), true, BindingMode.TwoWay, propertyChanged: BackButtonIsEnabledPropertyChanged);
        public bool BackButtonIsEnabled
        {
            get { return (bool)GetValue(BackButtonIsEnabledProperty); }
            set { SetValue(BackButtonIsEnabledProperty, value); }
        }
        /// <summary>
        /// Both buttons of a slot share one handler, so the event and command fire the same way
        /// whichever button is tapped.
        /// </summary>
        public CustomNavigationTitleView()
        {
            InitializeComponent();
            firstToolbarImageButton.Clicked += FirstToolbarButtonClicked;
            firstToolbarButton.Clicked += FirstToolbarButtonClicked;            
            secondToolbarImageButton.Clicked += SecondToolbarButtonClicked;
            secondToolbarButton.Clicked += SecondToolbarButtonClicked;
        }
        static void FirstToolbarButtonImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The callback is registered only on this type's property, so bindable is always this
            // view.
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // An empty string (the default) or null leaves the button's current visibility and
            // image untouched, so clearing the value does not hide the image button; only
            // FirstToolbarButtonIsVisible hides it.
            if (!string.IsNullOrEmpty(newValue?.ToString()))
            {
                control.firstToolbarImageButton.IsVisible = true;
                // ImageSource.FromFile builds a file-based source, and the cast yields the
                // FileImageSource type that Button.Image expects. Because this line also forces
                // IsVisible to true, assigning a new path after FirstToolbarButtonIsVisible is set
                // to false shows the image button again.
                control.firstToolbarImageButton.Image = (FileImageSource)ImageSource.FromFile(newValue.ToString());
            }
        }
        static void SecondToolbarButtonImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // Clearing the value to null or empty leaves the previous image and visibility in
            // place.
            if (!string.IsNullOrEmpty(newValue?.ToString()))
            {
                control.secondToolbarImageButton.IsVisible = true;
                control.secondToolbarImageButton.Image = (FileImageSource)ImageSource.FromFile(newValue.ToString());
            }
        }
        static void FirstToolbarButtonTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // Clearing the text to null or empty keeps the old text on screen and leaves the
            // button visible.
            if (!string.IsNullOrEmpty(newValue?.ToString()))
            {
                control.firstToolbarButton.IsVisible = true;
                control.firstToolbarButton.Text = newValue.ToString();
            }
        }
        static void SecondToolbarButtonTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // Same rule as the first slot: only a non-empty value updates the text and shows
            // secondToolbarButton.
            if (!string.IsNullOrEmpty(newValue?.ToString()))
            {
                control.secondToolbarButton.IsVisible = true;
                control.secondToolbarButton.Text = newValue.ToString();
            }
        }
        static void FirstToolbarButtonIsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // newValue is a boxed bool whose ToString is "True" or "False", so this branch runs on
            // every change. A null here would throw before the check.
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                // Both buttons in the slot take the same value, so a hidden button is disabled
                // along with the visible one.
                control.firstToolbarButton.IsEnabled = (bool)newValue;
                control.firstToolbarImageButton.IsEnabled = (bool)newValue;
            }
        }
        static void SecondToolbarButtonIsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // As with the first slot, the check passes for any bool, and both second-slot buttons
            // receive the value.
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                control.secondToolbarButton.IsEnabled = (bool)newValue;
                control.secondToolbarImageButton.IsEnabled = (bool)newValue;

            }
        }
        static void FirstToolbarButtonIsVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                // Only hides or shows the image button. A later non-empty FirstToolbarButtonImage
                // overrides a false here, because the image callback sets IsVisible to true.
                control.firstToolbarImageButton.IsVisible = (bool)newValue;
            }
        }
        static void BackButtonIsVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // The ToString check passes for either bool, so every change reaches both elements.
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                control.backButton.IsVisible = (bool)newValue;
                control.expandArea.IsVisible= (bool)newValue;

            }
        }
        static void BackButtonIsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CustomNavigationTitleView control = (CustomNavigationTitleView)bindable;
            // Disabling the back button also disables expandArea, so neither one can be used while
            // the flag is false.
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                control.backButton.IsEnabled = (bool)newValue;
                control.expandArea.IsEnabled = (bool)newValue;

            }
        }
        /// <summary>
        /// Subscribers run before the command, so an exception thrown by an event handler stops the
        /// command from executing.
        /// </summary>
        void FirstToolbarButtonClicked(object sender, EventArgs e)
        {
            FirstButtonClicked?.Invoke(sender, e);
            FirstToolbarButtonCommand?.Execute(null);
        }
        /// <summary>
        /// Mirrors the first slot: the SecondButtonClicked subscribers run first, then
        /// SecondToolbarButtonCommand with a null parameter.
        /// </summary>
        void SecondToolbarButtonClicked(object sender, EventArgs e)
        {
            SecondButtonClicked?.Invoke(sender, e);
            SecondToolbarButtonCommand?.Execute(null);
        }

    }
}
