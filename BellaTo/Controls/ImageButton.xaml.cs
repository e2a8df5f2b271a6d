/*
 * Builds a tappable StackLayout that shows a label and an image through three bindable properties.
 * Setting Text, Command or Image stores the value in the bindable property system, and each
 * property's change callback copies it into the label text, a tap recognizer or the image source.
 * The callbacks use the label and image elements that InitializeComponent sets up.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageButton : StackLayout
    {
        /// <summary>
        /// Two-way by default, so a binding on Text also sends values set on the control back to
        /// its source.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
              propertyName: "Text",
              returnType: typeof(string),
              declaringType: typeof(ImageButton),
              defaultValue: string.Empty,
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: TextPropertyChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
              propertyName: "Command",
              returnType: typeof(ICommand),
              declaringType: typeof(ImageButton),
              defaultValue: null,
              defaultBindingMode: BindingMode.TwoWay,
              propertyChanged: CommandPropertyChanged);

        /// <summary>
        /// One-way by default; the change callback treats the string as a file name for the image.
        /// </summary>
        public static BindableProperty ImageProperty =
            BindableProperty.Create(
                propertyName: "Image",
                returnType: typeof(string),
                declaringType: typeof(ImageButton),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: ImageSourcePropertyChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ImageButton)bindable;
            // A null value shows an empty string instead of passing null to the label.
            control.label.Text = newValue?.ToString() ?? string.Empty;
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        static void CommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ImageButton)bindable;
            // The recognizer of the previous command is removed, so one tap runs only the current
            // command; a null value still adds a recognizer.
            control.GestureRecognizers.Clear();
            control.GestureRecognizers.Add(new TapGestureRecognizer { Command = (ICommand)newValue });
        }

        public string Image
        {
            // Returns null when the stored value is null, otherwise the value's string form.
            get { return GetValue(ImageProperty)?.ToString(); }
            set { SetValue(ImageProperty, value); }
        }

        static void ImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ImageButton)bindable;
            // For example, "icon.png" becomes a file-based image source, while null removes the
            // image.
            control.image.Source = newValue == null ? null : ImageSource.FromFile(newValue.ToString());
        }

        public ImageButton()
        {
            InitializeComponent();
            
        }
    }
}
