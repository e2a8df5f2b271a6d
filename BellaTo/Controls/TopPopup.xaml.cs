/*
 * Frame shown at the top of the screen as a banner for either a success message or an error
 * message. Setting PopupVisibility to true chooses the style: when ErrorText is empty it shows
 * OnSuccessText on green, otherwise it shows ErrorText on red. Setting it to false hides the
 * frame. The label text is copied only inside the visibility callback, so set the texts before
 * raising visibility.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopPopup : Frame
    {
        public static BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(CustomNavigationTitleView), string.Empty, BindingMode.TwoWay);
        public static BindableProperty OnSuccessTextProperty = BindableProperty.Create(nameof(OnSuccessText), typeof(string), typeof(CustomNavigationTitleView), string.Empty, BindingMode.TwoWay);
        /// <summary>
        /// The change callback runs only when the value actually changes. Setting true while it is
        /// already true does not refresh the label or colour.
        /// </summary>
        public static BindableProperty PopupVisibilityProperty = BindableProperty.Create(nameof(PopupVisibility), typeof(bool), typeof(CustomNavigationTitleView), false, BindingMode.TwoWay, null, PopupVisibilityPropertyChanged);

        public TopPopup()
        {
            InitializeComponent();
        }

        public string ErrorText
        {
            // Defaults to string.Empty, which the visibility callback treats as meaning no error.
            get => GetValue(ErrorTextProperty).ToString();
            set => SetValue(ErrorTextProperty, value);
        }

        public string OnSuccessText
        {
            get => GetValue(OnSuccessTextProperty).ToString();
            set => SetValue(OnSuccessTextProperty, value);
        }

        public bool PopupVisibility
        {
            get => (bool)GetValue(PopupVisibilityProperty);
            set => SetValue(PopupVisibilityProperty, value);
        }

        static void ErrorTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = (TopPopup)bindable;
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                ctrl.ErrorText = newValue.ToString();
            }
        }

        static void OnSuccessTextTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = (TopPopup)bindable;
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                ctrl.OnSuccessText = newValue.ToString();
            }
        }

        static void PopupVisibilityPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var ctrl = (TopPopup)bindable;
            if (!string.IsNullOrEmpty(newValue.ToString()))
            {
                // Example: an empty ErrorText with true gives the green success banner, while any
                // non-empty ErrorText with true gives the red error banner.
                if ((bool)newValue && ctrl.ErrorText == String.Empty)
                {
                    ctrl.backround.BackgroundColor = Color.FromHex("#84BF41");
                    ctrl.IsVisible = (bool)newValue;
                    ctrl.textLabel.Text = ctrl.OnSuccessText;
                }
                else if ((bool)newValue)
                {
                    ctrl.backround.BackgroundColor = Color.FromHex("#FFFF2929");
                    ctrl.IsVisible = (bool)newValue;
                    ctrl.textLabel.Text = ctrl.ErrorText;
                }
                else
                {
                    // Hiding leaves the label text and background as they are until the next show.
                    ctrl.IsVisible = (bool)newValue;
                }
            }
        }
    }
}
