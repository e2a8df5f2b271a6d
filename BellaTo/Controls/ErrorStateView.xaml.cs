/*
 * A reusable error-state panel: a StackLayout built from its compiled XAML. It exposes bindable
 * properties for an error message, a retry command and its button text, a log-out command, and a
 * flag for showing log-out. A hosting page sets or binds these values, and this code stores them
 * through the bindable-property system without running either command itself.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BellaTo.Utils;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErrorStateView : StackLayout
    {
        /// <summary>
        /// Each property here defaults to null and uses one-way binding, so values flow only from
        /// the binding source into the view; IsLogOutVisible is the one exception.
        /// </summary>
        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText),
                typeof(string),
                typeof(ErrorStateView),
                null,
                BindingMode.OneWay);
        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public static readonly BindableProperty RetryCommandProperty =
            BindableProperty.Create(nameof(RetryCommand),
                typeof(ICommand),
                typeof(ErrorStateView),
                null,
                BindingMode.OneWay);
        public ICommand RetryCommand
        {
            get => (ICommand)GetValue(RetryCommandProperty);
            set => SetValue(RetryCommandProperty, value);
        }

        public static readonly BindableProperty RetryButtonTextProperty =
            BindableProperty.Create(nameof(RetryButtonText),
                typeof(string),
                typeof(ErrorStateView),
                null,
                BindingMode.OneWay);
        public string RetryButtonText
        {
            get => (string)GetValue(RetryButtonTextProperty);
            set => SetValue(RetryButtonTextProperty, value);
        }

        public static readonly BindableProperty LogOutCommandProperty =
            BindableProperty.Create(nameof(LogOutCommand),
                typeof(ICommand),
                typeof(ErrorStateView),
                null,
                BindingMode.OneWay);
        public ICommand LogOutCommand
        {
            get => (ICommand)GetValue(LogOutCommandProperty);
            set => SetValue(LogOutCommandProperty, value);
        }

        /// <summary>
        /// Defaults to false and uses two-way binding, so a value set on the view itself is pushed
        /// back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsLogOutVisibleProperty =
            BindableProperty.Create(nameof(IsLogOutVisible),
                typeof(bool),
                typeof(ErrorStateView),
                false,
                BindingMode.TwoWay,
                propertyChanged: IsLogOutVisiblePropertyChanged);
        public bool IsLogOutVisible
        {
            get => (bool)GetValue(IsLogOutVisibleProperty);
            set => SetValue(IsLogOutVisibleProperty, value);
        }
        private static void IsLogOutVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((ErrorStateView)bindable).IsLogOutVisible = (bool)newValue;
        }

        public ErrorStateView()
        {
            // Loads the XAML-defined children, which are compiled at build time because of the
            // class attribute; named elements are unset until this call has run.
            InitializeComponent();
        }
    }
}
