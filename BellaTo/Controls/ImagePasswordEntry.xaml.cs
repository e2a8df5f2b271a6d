/*
 * Wraps an entry, an image, an error label and an underscore box view in a Grid and exposes their
 * settings as bindable properties. Each property's change callback copies the new value into the
 * matching child view. Text flows both ways: setting Text updates the entry, and typing in the
 * entry writes back into Text and then runs ValidateCommand. Error state comes only through
 * ErrorText, which sets the error label and recolours the underscore.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ImagePasswordEntry : Grid
    {
        /// <summary>
        /// Two-way so a bound view model sees typed text. Typing sets Text, and the callback writes
        /// the same string back to the entry. Bindable properties raise no change for an equal
        /// value, so this round trip stops after one pass.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create (
                nameof (Text),
                typeof (string),
                typeof (ImagePasswordEntry),
                string.Empty,
                BindingMode.TwoWay,
                propertyChanged: TextPropertyChanged);

        public string Text
        {
            get => (string)GetValue (TextProperty);
            set => SetValue (TextProperty, value);
        }

        /// <summary>
        /// One-way from the binding source. A non-blank value marks the control as invalid by
        /// turning the underscore red.
        /// </summary>
        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create (
                nameof (ErrorText),
                typeof (string),
                typeof (ImagePasswordEntry),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: ErrorTextPropertyChanged);

        /// <summary>
        /// There is no change callback, so setting TextColor updates no child view in this class.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create (
                nameof (TextColor),
                typeof (Color),
                typeof (ImageEntry),
                Color.White,
                BindingMode.OneWay);

        public Color TextColor
        {
            get => (Color)GetValue (TextColorProperty);
            set => SetValue (TextColorProperty, value);
        }

        public string ErrorText
        {
            get => (string)GetValue (ErrorTextProperty);
            set => SetValue (ErrorTextProperty, value);
        }

        /// <summary>
        /// A null placeholder reaches the entry as an empty string.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create (
                nameof (Placeholder),
                typeof (string),
                typeof (ImagePasswordEntry),
                string.Empty,
                BindingMode.TwoWay,
                propertyChanged: PlaceholderPropertyChanged);

        public string Placeholder
        {
            get => (string)GetValue (PlaceholderProperty);
            set => SetValue (PlaceholderProperty, value);
        }

        /// <summary>
        /// Holds a file name that the change callback passes to ImageSource.FromFile.
        /// </summary>
        public static BindableProperty ImageProperty =
            BindableProperty.Create (
                nameof (Image),
                typeof (string),
                typeof (ImagePasswordEntry),
                string.Empty,
                BindingMode.TwoWay,
                propertyChanged: ImageSourcePropertyChanged);

        public string Image
        {
            get => GetValue (ImageProperty).ToString ();
            set => SetValue (ImageProperty, value);
        }

        /// <summary>
        /// Defaults to Keyboard.Plain and is copied onto the entry on every change.
        /// </summary>
        public static BindableProperty KeyboardProperty =
            BindableProperty.Create (
                nameof (Keyboard),
                typeof (Keyboard),
                typeof (ImagePasswordEntry),
                Keyboard.Plain,
                BindingMode.TwoWay,
                propertyChanged: KeyboardPropertyChanged);

        public Keyboard Keyboard
        {
            get => (Keyboard)GetValue (KeyboardProperty);
            set => SetValue (KeyboardProperty, value);
        }

        /// <summary>
        /// Executed with a null parameter after each change of the entry's text, so validation
        /// reads its input from the bound Text rather than from the command argument.
        /// </summary>
        public static readonly BindableProperty ValidateCommandProperty =
            BindableProperty.Create (
                nameof (ValidateCommand),
                typeof (ICommand),
                typeof (ImagePasswordEntry),
                default (ICommand),
                BindingMode.OneWay);

        public ICommand ValidateCommand
        {
            get => (ICommand)GetValue (ValidateCommandProperty);
            set => SetValue (ValidateCommandProperty, value);
        }

        /// <summary>
        /// Read only when ErrorText changes. A new UnderscoreColor shows up after the next
        /// ErrorText change that is null or blank.
        /// </summary>
        public static BindableProperty UnderscoreColorProperty =
            BindableProperty.Create (
                nameof (UnderscoreColor),
                typeof (Color),
                typeof (ImagePasswordEntry),
                Color.White,
                BindingMode.OneWay);

        public Color UnderscoreColor
        {
            get => (Color)GetValue (UnderscoreColorProperty);
            set => SetValue (UnderscoreColorProperty, value);
        }

        private static void TextPropertyChanged (
            BindableObject bindable, object oldValue, object newValue)
        {
            ImagePasswordEntry control = (ImagePasswordEntry)bindable;
            control.entry.Text = newValue?.ToString () ?? string.Empty;
        }

        private static void ErrorTextPropertyChanged (
            BindableObject bindable, object oldValue, object newValue)
        {
            ImagePasswordEntry control = (ImagePasswordEntry)bindable;

            string stringError = newValue?.ToString ();

            // Blank means no error. "Too short" paints the underscore red, while "" or "  "
            // restores UnderscoreColor. A whitespace-only value is still copied into the error
            // label below.
            if (string.IsNullOrWhiteSpace (stringError))
            {
                control.underscoreBoxView.BackgroundColor = control.UnderscoreColor;
            }
            else
            {
                control.underscoreBoxView.BackgroundColor =
                    Color.FromHex ("#FFFF2929");
            }

            control.error.Text = newValue?.ToString ();
        }

        private static void PlaceholderPropertyChanged (
            BindableObject bindable, object oldValue, object newValue)
        {
            ImagePasswordEntry control = (ImagePasswordEntry)bindable;
            control.entry.Placeholder = newValue?.ToString () ?? string.Empty;
        }

        private static void ImageSourcePropertyChanged (
            BindableObject bindable, object oldValue, object newValue)
        {
            ImagePasswordEntry control = (ImagePasswordEntry)bindable;
            control.image.Source = Xamarin.Forms.ImageSource.FromFile (
                newValue.ToString ());
        }

        private static void KeyboardPropertyChanged (
            BindableObject bindable, object oldValue, object newValue)
        {
            ImagePasswordEntry control = (ImagePasswordEntry)bindable;
            control.entry.Keyboard = (Keyboard)newValue;
        }

        /// <summary>
        /// Text is updated before the command runs, so a ValidateCommand bound to the same view
        /// model already sees the new value.
        /// </summary>
        private void OnTextChanged (object sender, TextChangedEventArgs e)
        {
            Text = e.NewTextValue;
            ValidateCommand?.Execute (null);
        }

        public ImagePasswordEntry ()
        {
            // The child views are created here, so the TextChanged subscription has to come after
            // this call. Default property values do not fire change callbacks, so the children
            // keep their own settings until a property is set.
            InitializeComponent ();
            entry.TextChanged += OnTextChanged;
        }
    }
}
