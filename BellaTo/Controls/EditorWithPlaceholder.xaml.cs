/*
 * Wraps an Editor and a placeholder Label, both declared in the XAML, in a Grid and exposes Text,
 * Placeholder and MaxLength as two-way bindable properties. Each property's change callback copies
 * the new value onto the inner control. Editor_TextChanged copies typed text back into Text and
 * shows the label only while the editor is empty. That handler is attached whenever a child view
 * is added to the grid and detached whenever one is removed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditorWithPlaceholder : Grid
    {
        public EditorWithPlaceholder()
        {
            InitializeComponent();
        }

        protected override void OnAdded(View view)
        {
            base.OnAdded(view);

            editor.TextChanged += Editor_TextChanged;
        }

        protected override void OnRemoved(View view)
        {
            base.OnRemoved(view);

            editor.TextChanged -= Editor_TextChanged;
        }

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create("Placeholder", typeof(string), typeof(EditorWithPlaceholder),
                                    propertyChanged: PlaceholderPropertyChanged, defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(EditorWithPlaceholder),
                                    propertyChanged: TextPropertyChanged, defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The default of 99999 never reaches the editor, because the change callback fires only
        /// when a value different from the current one is set.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(EditorWithPlaceholder),
                                    propertyChanged: MaxLengthPropertyChanged, defaultValue: 99999, defaultBindingMode: BindingMode.TwoWay);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }

        }
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }


        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            EditorWithPlaceholder control = (EditorWithPlaceholder)bindable;
            control.placeholderLabel.Text = (string)newValue;


        }
        /// <summary>
        /// When the editor raised the change, Editor_TextChanged has already set Text to
        /// editor.Text, so this assigns an equal value, which raises no further change and ends the
        /// round trip.
        /// </summary>
        private static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {


            EditorWithPlaceholder control = (EditorWithPlaceholder)bindable;
            control.editor.Text = (string)newValue;


        }

        private static void MaxLengthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            EditorWithPlaceholder control = (EditorWithPlaceholder)bindable;
            control.editor.MaxLength = (int)newValue;

        }

        #region Methods

        /// <summary>
        /// Null and empty text both show the placeholder. Either way Text is refreshed from the
        /// editor, so two-way bindings see every keystroke, including a cleared field.
        /// </summary>
        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(editor.Text))
            {
                placeholderLabel.IsVisible = false;
                Text = editor.Text;
            }
            else
            {
                placeholderLabel.IsVisible = true;
                Text = editor.Text;
            }
        }
        #endregion
    }
}
