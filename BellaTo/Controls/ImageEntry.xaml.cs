/*
 * A Xamarin.Forms Grid control that combines a text entry with an optional image, an error label
 * and an underscore bar, all declared in its XAML. Each bindable property's change callback pushes
 * the new value onto the matching inner view. Typed text flows the other way: the entry's
 * TextChanged handler writes it into Text and then runs ValidateCommand, which can set ErrorText
 * to recolor the underscore and show the message. The callbacks use named children created by
 * InitializeComponent, so the constructor calls it before anything else.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.TextAlignment;
using static Xamarin.Forms.LineBreakMode;
using static Xamarin.Forms.Keyboard;
using static Xamarin.Forms.Color;
using static Xamarin.Forms.LayoutOptions;

namespace BellaTo.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImageEntry : Grid
	{
		/// <summary>
		/// TwoWay binding lets text typed into the inner entry reach a bound source through
		/// OnTextChanged.
		/// </summary>
		public static readonly BindableProperty TextProperty =
			 BindableProperty.Create("Text", typeof(string), typeof(ImageEntry), string.Empty, BindingMode.TwoWay, null, TextPropertyChanged);

		/// <summary>
		/// No change callback is registered, so nothing in this class passes this value on to the
		/// entry.
		/// </summary>
		public static readonly BindableProperty IsEntryEnabledProperty =
			BindableProperty.Create("IsEntryEnabled", typeof(bool), typeof(ImageEntry), true, BindingMode.TwoWay);

		public static readonly BindableProperty IsPasswordProperty =
			BindableProperty.Create("IsPassword", typeof(bool), typeof(ImageEntry), false, BindingMode.OneWay, null, IsPasswordPropertyChanged);

		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create("TextColor", typeof(Color), typeof(ImageEntry), White, propertyChanged: TextColorPropertyChanged);

		/// <summary>
		/// A non-blank value here switches the underscore to an error color, and a blank value
		/// restores UnderscoreColor.
		/// </summary>
		public static readonly BindableProperty ErrorTextProperty =
			BindableProperty.Create("ErrorText", typeof(string), typeof(ImageEntry), string.Empty, BindingMode.TwoWay, propertyChanged: ErrorTextPropertyChanged);

		public static readonly BindableProperty PlaceholderProperty =
			BindableProperty.Create("Placeholder", typeof(string), typeof(ImageEntry), string.Empty, propertyChanged: PlaceholderPropertyChanged);

		public static BindableProperty ImageProperty =
			BindableProperty.Create("Image", typeof(string), typeof(ImageEntry), string.Empty, propertyChanged: ImageSourcePropertyChanged);

		public static BindableProperty KeyboardProperty =
			BindableProperty.Create("Keyboard", typeof(Keyboard), typeof(ImageEntry), Plain, propertyChanged: KeyboardPropertyChanged);

		public static BindableProperty UnderscoreColorProperty =
			BindableProperty.Create("UnderscoreColor", typeof(Color), typeof(ImageEntry), Black, BindingMode.OneWay, null, UnderscoreColorPropertyChanged);

		/// <summary>
		/// Run with a null parameter after every text change, so a bound command has to read the
		/// current text from its own bound state.
		/// </summary>
		public static readonly BindableProperty ValidateCommandProperty =
						BindableProperty.Create("ValidateCommand", typeof(ICommand), typeof(ImageEntry), null, BindingMode.TwoWay);

		/// <summary>
		/// The callback only runs when the value changes from this default, so until MaxLength is
		/// set the entry keeps its own limit.
		/// </summary>
		public static readonly BindableProperty MaxLengthProperty =
				BindableProperty.Create("MaxLength", typeof(int), typeof(ImageEntry), 999999, propertyChanged: MaxLengthPropertyChanged);

		public Entry Entry => entry;

		public Label Label => error;

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public bool IsEntryEnabled
		{
			get { return (bool)GetValue(IsEntryEnabledProperty); }
			set { SetValue(IsEntryEnabledProperty, value); }
		}

		public bool IsPassword
		{
			get { return (bool)GetValue(IsPasswordProperty); }
			set { SetValue(IsPasswordProperty, value); }
		}

		public Color TextColor
		{
			get { return (Color)GetValue(TextColorProperty); }
			set { SetValue(TextColorProperty, value); }
		}

		public string ErrorText
		{
			get { return (string)GetValue(ErrorTextProperty); }
			set { SetValue(ErrorTextProperty, value); }
		}

		public string Placeholder
		{
			get { return (string)GetValue(PlaceholderProperty); }
			set { SetValue(PlaceholderProperty, value); }
		}

		public string Image
		{
			// The null-conditional call means a null stored value is returned as null rather than
			// throwing.
			get { return GetValue(ImageProperty)?.ToString(); }
			set { SetValue(ImageProperty, value); }
		}

		public Keyboard Keyboard
		{
			get { return (Keyboard)GetValue(KeyboardProperty); }
			set { SetValue(KeyboardProperty, value); }
		}

		public Color UnderscoreColor
		{
			get { return (Color)GetValue(UnderscoreColorProperty); }
			set { SetValue(UnderscoreColorProperty, value); }
		}

		public ICommand ValidateCommand
		{
			get { return (ICommand)GetValue(ValidateCommandProperty); }
			set { SetValue(ValidateCommandProperty, value); }
		}

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		static void MaxLengthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).entry.MaxLength = (int)newValue;
		}

		/// <summary>
		/// Null becomes an empty string for the entry. Setting entry.Text raises TextChanged, which
		/// writes the same value back to Text, and the echo stops there because an equal value
		/// raises no further change.
		/// </summary>
		static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).entry.Text = newValue?.ToString() ?? string.Empty;
		}

		static void IsPasswordPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).entry.IsPassword = (bool)newValue;
		}

		static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).entry.TextColor = (Color)newValue;
		}

		public static void ErrorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var imageEntry = (ImageEntry)bindable;
			// Whitespace counts as no error: "  " restores UnderscoreColor, while "Required"
			// applies the fixed error color.
			if (string.IsNullOrWhiteSpace(newValue?.ToString()))
				imageEntry.underscoreBoxView.BackgroundColor = imageEntry.UnderscoreColor;
			else
				imageEntry.underscoreBoxView.BackgroundColor = Color.FromHex("#FFFF2929");

			// The label is assigned even for blank values, so a cleared error also clears the
			// message shown earlier.
			imageEntry.error.Text = newValue?.ToString();
		}

		static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).entry.Placeholder = newValue?.ToString() ?? string.Empty;
		}

		static void ImageSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var imageEntry = (ImageEntry)bindable;
			// A null or empty path changes nothing, so the image keeps its current visibility and
			// source.
			if (!string.IsNullOrEmpty(newValue?.ToString()))
			{
				imageEntry.image.IsVisible = true;
				imageEntry.image.Source = ImageSource.FromFile(newValue.ToString());
			}
		}

		static void KeyboardPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).entry.Keyboard = (Keyboard)newValue;
		}

		/// <summary>
		/// This overwrites the bar color directly, including while an error color is showing.
		/// </summary>
		static void UnderscoreColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((ImageEntry)bindable).underscoreBoxView.BackgroundColor = (Color)newValue;
		}

		public ImageEntry()
		{
			InitializeComponent();
			// Subscribed after InitializeComponent, because entry is null until then.
			entry.TextChanged += OnTextChanged;
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// Text is updated before validation runs, so the command sees the text that was just
			// typed.
			Text = e.NewTextValue;
			ValidateCommand?.Execute(null);
		}
	}
}
