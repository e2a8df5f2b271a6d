/*
 * Wraps an inner Entry with a label that acts as placeholder while the field is empty and
 * unfocused, and floats above the field as a smaller title once it has focus or text. Bindable
 * properties on the control are pushed into the inner entry, label or underline through their
 * change callbacks. Typing flows back the other way: the entry's TextChanged handler writes into
 * Text, and then runs ValidateCommand. Focus events and Text changes decide which of two
 * transitions, title or placeholder, moves and resizes the label, animated on focus changes and
 * instant when Text is set from outside.
 */
#pragma warning disable xf0001 // Type or member is obsolete
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryWithFloatingPlaceholder : ContentView
    {
        /// <summary>
        /// Most properties are created with BindingMode.TwoWay. Each change callback runs only when
        /// the value actually changes, so a default such as the 16 for EntryFontSize is not copied
        /// into the inner entry until the property is set to something else.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty
                        .Create("Text", typeof(string), typeof(EntryWithFloatingPlaceholder), string.Empty, BindingMode.TwoWay, null, TextPropertyChanged);

        public static readonly BindableProperty TitleProperty = BindableProperty
                        .Create("Title", typeof(string), typeof(EntryWithFloatingPlaceholder), string.Empty, BindingMode.TwoWay, null, TitlePropertyChanged);

        public static readonly BindableProperty ReturnTypeProperty = BindableProperty
                        .Create("ReturnType", typeof(ReturnType), typeof(EntryWithFloatingPlaceholder), ReturnType.Default, BindingMode.TwoWay, null, ReturnTypePropertyChanged);

        public static readonly BindableProperty IsPasswordProperty = BindableProperty
                .Create("IsPassword", typeof(bool), typeof(EntryWithFloatingPlaceholder), false, BindingMode.TwoWay, null, IsPasswordPropertyChanged);

        public static readonly BindableProperty KeyboardProperty = BindableProperty
                        .Create("Keyboard", typeof(Keyboard), typeof(EntryWithFloatingPlaceholder), Keyboard.Default, BindingMode.TwoWay, null, KeyboardPropertyChanged);

        public static readonly BindableProperty TextColorProperty = BindableProperty
                        .Create("TextColor", typeof(Color), typeof(EntryWithFloatingPlaceholder), Color.White, BindingMode.TwoWay, null, TextColorPropertyChanged);

        public static readonly BindableProperty TitleColorProperty = BindableProperty
                        .Create("TitleColor", typeof(Color), typeof(EntryWithFloatingPlaceholder), Color.White, BindingMode.TwoWay, null, TitleColorPropertyChanged);

        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty
                        .Create("PlaceholderColor", typeof(Color), typeof(EntryWithFloatingPlaceholder), Color.White, BindingMode.TwoWay, null, PlaceholderColorPropertyChanged);

        public static readonly BindableProperty ValidateCommandProperty = BindableProperty
                        .Create("ValidateCommand", typeof(ICommand), typeof(EntryWithFloatingPlaceholder), null, BindingMode.OneWay, null, null);

        /// <summary>
        /// The default of 999999 is copied into the entry only if MaxLength is assigned, so an
        /// unset control keeps the entry's own limit.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty
                        .Create("MaxLength", typeof(int), typeof(EntryWithFloatingPlaceholder), 999999, BindingMode.TwoWay, null, MaxLengthPropertyChanged);

        public static readonly BindableProperty EntryFontSizeProperty = BindableProperty
                        .Create("EntryFontSize", typeof(int), typeof(EntryWithFloatingPlaceholder), 16, BindingMode.TwoWay, null, EntryFontSizePropertyChanged);

        public static readonly BindableProperty PlaceholderFontSizeProperty = BindableProperty
                        .Create("PlaceholderFontSize", typeof(int), typeof(EntryWithFloatingPlaceholder), 16, BindingMode.TwoWay, null, PlaceholderFontSizePropertyChanged);

        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty
                        .Create("TitleFontSize", typeof(int), typeof(EntryWithFloatingPlaceholder), 12, BindingMode.TwoWay, null, TitleFontSizePropertyChanged);

        public static BindableProperty UnderscoreColorProperty = BindableProperty
                        .Create("UnderscoreColor", typeof(Color), typeof(EntryWithFloatingPlaceholder), Color.Black, BindingMode.TwoWay, null, UnderscoreColorPropertyChanged);

        /// <summary>
        /// InitializeComponent must run first, because every later line and every change callback
        /// uses the entry, title and underscoreLine elements it creates.
        /// </summary>
        public EntryWithFloatingPlaceholder()
        {
            this.InitializeComponent();

            // Runs on the constructing (UI) thread and completes at once, so the title starts at
            // placeholder position and size with no animation, before any binding sets Text.
            _ = this.TransitionToPlaceholder(false);

            // Subscribed only after the initial placeholder layout. From here on, each change to
            // the inner entry's text, typed or set in code, is copied into Text and runs
            // ValidateCommand.
            this.entry.TextChanged += this.OnTextChanged;
        }

        #region Events

        /// <summary>
        /// Relayed from the inner entry by Handle_Completed, with this control as the sender
        /// instead of the entry.
        /// </summary>
        public event EventHandler Completed;

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the inner entry itself. Text written straight to it still reaches Text through
        /// OnTextChanged, but other settings made here are not mirrored back into the bindable
        /// properties.
        /// </summary>
        public Entry Entry
        {
            get { return this.entry; }
        }

        /// <summary>
        /// Exposes the floating label. Its TextColor and FontSize are overwritten by every
        /// transition, so direct changes to them last only until the next focus or Text change.
        /// </summary>
        public Label Label
        {
            get
            {
                return this.title;
            }
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        public ReturnType ReturnType
        {
            get { return (ReturnType)this.GetValue(ReturnTypeProperty); }
            set { this.SetValue(ReturnTypeProperty, value); }
        }

        public bool IsPassword
        {
            get { return (bool)this.GetValue(IsPasswordProperty); }
            set { this.SetValue(IsPasswordProperty, value); }
        }

        public Keyboard Keyboard
        {
            get { return (Keyboard)this.GetValue(KeyboardProperty); }
            set { this.SetValue(KeyboardProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)this.GetValue(TextColorProperty); }
            set { this.SetValue(TextColorProperty, value); }
        }

        public Color TitleColor
        {
            get { return (Color)this.GetValue(TitleColorProperty); }
            set { this.SetValue(TitleColorProperty, value); }
        }

        public Color PlaceholderColor
        {
            get { return (Color)this.GetValue(PlaceholderColorProperty); }
            set { this.SetValue(PlaceholderColorProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)this.GetValue(MaxLengthProperty); }
            set { this.SetValue(MaxLengthProperty, value); }
        }

        public ICommand ValidateCommand
        {
            get { return (ICommand)this.GetValue(ValidateCommandProperty); }
            set { this.SetValue(ValidateCommandProperty, value); }
        }

        public Color UnderscoreColor
        {
            get { return (Color)this.GetValue(UnderscoreColorProperty); }
            set { this.SetValue(UnderscoreColorProperty, value); }
        }

        public int EntryFontSize
        {
            get { return (int)this.GetValue(EntryFontSizeProperty); }
            set { this.SetValue(EntryFontSizeProperty, value); }
        }

        public int PlaceholderFontSize
        {
            get { return (int)this.GetValue(PlaceholderFontSizeProperty); }
            set { this.SetValue(PlaceholderFontSizeProperty, value); }
        }

        public int TitleFontSize
        {
            get { return (int)this.GetValue(TitleFontSizeProperty); }
            set { this.SetValue(TitleFontSizeProperty, value); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Focuses the inner entry only while this control is enabled; when disabled, the call does
        /// nothing.
        /// </summary>
        public void Focus()
        {
            if (this.IsEnabled)
                this.entry.Focus();
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Lifts the label with animation only when Text is empty. When text is present,
        /// TextPropertyChanged has already placed the label in title position.
        /// </summary>
        async void Handle_Focused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                await this.TransitionToTitle(true);
            }
        }

        /// <summary>
        /// Drops the label back to placeholder position only when the field was left empty. With
        /// text present, the title stays up.
        /// </summary>
        async void Handle_Unfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(this.Text))
            {
                await this.TransitionToPlaceholder(true);
            }
        }

        /// <summary>
        /// Copies the new value into the inner entry. When it comes from typing, the entry already
        /// holds that text, and Text was set to the same value, so this round trip stops without
        /// firing again.
        /// </summary>
        static async void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as EntryWithFloatingPlaceholder;
            // A null value becomes an empty entry text. Because (string)null is also
            // null-or-empty, the branch below then returns the label to placeholder position.
            view.entry.Text = newValue != null ? newValue.ToString() : string.Empty;

            //If we're not in focus and text is present we need to be sure we show the title with no transition
            if (!view.entry.IsFocused)
            {
                if (!string.IsNullOrEmpty((string)newValue))
                {
                    await view.TransitionToTitle(false);
                }
                else
                {
                    await view.TransitionToPlaceholder(false);
                }
            }
        }

        /// <summary>
        /// The next several callbacks each cast the bindable back to this control and forward one
        /// value to the matching inner element.
        /// </summary>
        static void IsPasswordPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (EntryWithFloatingPlaceholder)bindable;
            view.entry.IsPassword = (bool)newValue;
        }

        static void ReturnTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (EntryWithFloatingPlaceholder)bindable;
            view.entry.ReturnType = (ReturnType)newValue;
        }

        static void TitlePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (EntryWithFloatingPlaceholder)bindable;
            view.title.Text = newValue != null ? newValue.ToString() : string.Empty;
        }

        static void KeyboardPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Getting the instance
            var view = (EntryWithFloatingPlaceholder)bindable;
            // Setting keyboard
            view.entry.Keyboard = (Keyboard)newValue;
        }

        static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (EntryWithFloatingPlaceholder)bindable;
            control.entry.TextColor = (Color)newValue;
        }

        static void MaxLengthPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (EntryWithFloatingPlaceholder)bindable;
            control.entry.MaxLength = (int)newValue;
        }

        /// <summary>
        /// The underline's BackgroundColor is what draws the underscore colour.
        /// </summary>
        static void UnderscoreColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (EntryWithFloatingPlaceholder)bindable;
            control.underscoreLine.BackgroundColor = (Color)newValue;
        }

        static void TitleColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        static void PlaceholderColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        static void EntryFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (EntryWithFloatingPlaceholder)bindable;
            control.entry.FontSize = (int)newValue;
        }

        static void PlaceholderFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        static void TitleFontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Vertical offset, upward, that the animated title transition moves the label to.
        /// </summary>
        private int _topMargin = -30;

        /// <summary>
        /// Reads TitleColor and TitleFontSize at the time of each call, so new values show up on
        /// the next transition. When not animated, the method finishes without awaiting, so its
        /// task is already complete when it returns.
        /// </summary>
        async Task TransitionToTitle(bool animated)
        {
            this.title.TextColor = this.TitleColor;
            if (animated)
            {
                // The move and the font resize both last 100 ms and run together. The task
                // completes when both have finished.
                await Task.WhenAll(this.title.TranslateTo(0, this._topMargin, 100), this.SizeTo(this.TitleFontSize));
            }
            else
            {
                this.title.TranslationX = 0;
                this.title.TranslationY = -30;
                this.title.FontSize = TitleFontSize;
            }

        }

        /// <summary>
        /// Mirrors TransitionToTitle, but uses PlaceholderColor and PlaceholderFontSize and brings
        /// the label back down over the field.
        /// </summary>
        async Task TransitionToPlaceholder(bool animated)
        {
            this.title.TextColor = this.PlaceholderColor;
            if (animated)
            {
                await Task.WhenAll(this.title.TranslateTo(0, -4, 100), this.SizeTo(this.PlaceholderFontSize));
            }
            else
            {
                this.title.TranslationX = 0;
                this.title.TranslationY = 0;
                this.title.FontSize = PlaceholderFontSize;
            }
        }

        /// <summary>
        /// A tap on the control focuses the inner entry when enabled, which in turn triggers
        /// Handle_Focused and its title transition.
        /// </summary>
        void Handle_Tapped(object sender, EventArgs e)
        {
            if (this.IsEnabled)
                this.entry.Focus();
        }

        /// <summary>
        /// Animates the label's font size and returns a task that completes when the animation
        /// ends. The task's result is the finished callback's flag, which is true when the
        /// animation was cancelled.
        /// </summary>
        Task SizeTo(int fontSize)
        {
            var tcs = new TaskCompletionSource<bool>();

            // Each animation step writes the interpolated value straight into the label's
            // FontSize.
            Action<double> callback = input => title.FontSize = input;
            double start = title.FontSize;
            double end = fontSize;

            // Runs over 100 ms with 5 ms steps and linear easing. For example, going from 16 to 12
            // gives about 14 at 50 ms.
            title.Animate("invis", callback, start, end, 5, 100, Easing.Linear, finished: (v, c) => tcs.SetResult(c));
            return tcs.Task;
        }

        /// <summary>
        /// Passes along the entry's event arguments unchanged, but names this control as the
        /// sender.
        /// </summary>
        void Handle_Completed(object sender, EventArgs e)
        {
            this.Completed?.Invoke(this, e);
        }

        /// <summary>
        /// Keeps the inner entry's IsEnabled in step with this control, so disabling the control
        /// also blocks typing into the entry.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(this.IsEnabled))
                this.entry.IsEnabled = this.IsEnabled;
        }

        /// <summary>
        /// Runs on every change of the entry's text, including ones pushed in from Text.
        /// ValidateCommand is executed with a null parameter after Text has been updated, so the
        /// command reads the new value.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            this.Text = e.NewTextValue;
            this.ValidateCommand?.Execute(null);
        }

        #endregion
    }
}
