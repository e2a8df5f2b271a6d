using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// Tab strip kept in sync with a CarouselLayout in both directions. Dispose it to detach from
    /// the carousel's PropertyChanged event.
    /// </summary>
    public class TabBarView : View, IDisposable
    {
        #region Private Properties

        /// <summary>
        /// The carousel layout.
        /// </summary>
        private CarouselLayout _carouselLayout;

        #endregion

        #region Constructor

        public TabBarView()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Fill;
            // As on the Android view, only iOS gets a fixed height of 50.
            if (Device.RuntimePlatform == Device.iOS)
            {
                HeightRequest = 50;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets a value to determine whether the control has loaded.
        /// </summary>
        /// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; set; }

        /// <summary>
        /// Bindable Property - ContentTittle.
        /// </summary>
        public static readonly BindableProperty ContentTittleProperty =
          BindableProperty.CreateAttached("ContentTittle", typeof(string),
                                          typeof(TabBarView), string.Empty);


        /// <summary>
        /// Gets the content tittle.
        /// </summary>
        /// <returns>The content tittle.</returns>
        /// <param name="view">View.</param>
        public static string GetContentTittle(BindableObject view)
        {
            return (string)view.GetValue(ContentTittleProperty);
        }

        /// <summary>
        /// Sets the content tittle.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="value">Value.</param>
        public static void SetContentTittle(BindableObject view, string value)
        {
            view.SetValue(ContentTittleProperty, value);
        }

        /// <summary>
        /// Bindable Property - TabIndicatorColor.
        /// </summary>
        public static readonly BindableProperty TabIndicatorColorProperty =
          BindableProperty.Create(nameof(TabIndicatorColor), typeof(Color),
                                  typeof(TabBarView), Color.FromHex("#e11b22"));

        /// <summary>
        /// Bindable Property - TabTextColor.
        /// </summary>
        public static readonly BindableProperty TabTextColorProperty =
          BindableProperty.Create(nameof(TabTextColor), typeof(Color),
                                  typeof(TabBarView), Color.Black);


        /// <summary>
        /// Bindable Property - TabBackgroundColor.
        /// </summary>
        public static readonly BindableProperty TabBackgroundColorProperty =
         BindableProperty.Create(nameof(TabBackgroundColor), typeof(Color),
                                 typeof(TabBarView), Color.FromRgb(245, 245, 245));

        /// <summary>
        /// Gets the color of the tab indicator.
        /// </summary>
        /// <value>The color of the tab indicator.</value>
        public Color TabIndicatorColor
        {
            get => (Color)GetValue(TabIndicatorColorProperty);
            set => SetValue(TabIndicatorColorProperty, value);
        }

        /// <summary>
        /// Gets the color of the tab text.
        /// </summary>
        /// <value>The color of the tab text.</value>
        public Color TabTextColor
        {
            get => (Color)GetValue(TabTextColorProperty);
            set => SetValue(TabTextColorProperty, value);
        }

        /// <summary>
        /// Gets the color of the tab background.
        /// </summary>
        /// <value>The color of the tab background.</value>
        public Color TabBackgroundColor
        {
            get => (Color)GetValue(TabBackgroundColorProperty);
            set => SetValue(TabBackgroundColorProperty, value);
        }

        /// <summary>
        /// Bindable Property SelectedTabIndex.
        /// </summary>
        public static readonly BindableProperty SelectedTabIndexProperty =
            BindableProperty.Create(nameof(SelectedTabIndex), typeof(int),
                                    typeof(TabBarView), 0, BindingMode.TwoWay);

        /// <summary>
        /// Writing the value also moves the attached carousel, and the carousel reports back
        /// through CarouselLayoutPropertyChanged. SetValue fires no change when the value is equal,
        /// so repeated writes do not loop.
        /// </summary>
        public int SelectedTabIndex
        {
            get => (int)GetValue(SelectedTabIndexProperty);
            set
            {
                SetValue(SelectedTabIndexProperty, value);
                if (_carouselLayout != null)
                {
                    _carouselLayout.SelectedIndex = value;
                }
            }
        }

        /// <summary>
        /// Sets the tab carousel layout.
        /// </summary>
        /// <param name="carouselLayout">Carousel layout.</param>
        public void SetTabCarouselLayout(CarouselLayout carouselLayout)
        {
            // Set this before the carousel raises events. The handler dereferences
            // _carouselLayout, and the tabs bind to the carousel as their BindingContext.
            _carouselLayout = carouselLayout;
            BindingContext = _carouselLayout;
            // Calling this again adds another handler, and Dispose only removes the one for the
            // current carousel.
            _carouselLayout.PropertyChanged += CarouselLayoutPropertyChanged;
        }

        /// <summary>
        /// Follows the carousel's selection and resets the tabs until the control has loaded.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">PropertyChangedEventArgs.</param>
        void CarouselLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CarouselLayout.SelectedIndexProperty.PropertyName)
            {
                SelectedTabIndex = _carouselLayout.SelectedIndex;
            }
            // Until the view is loaded, every SelectedItem change briefly sets the index to -1 and
            // then 0. This makes a real change fire, so bindings and renderers redraw the first
            // tab even when the index was already 0.
            if (e.PropertyName == CarouselLayout.SelectedItemProperty.PropertyName && !IsInitialized)
            {
                SelectedTabIndex = -1;
                SelectedTabIndex = 0;
            }
            // IsInitialized is only set here on Android. On other platforms it must be set from
            // outside, or each SelectedItem change keeps resetting the tabs to 0.
            if (Device.RuntimePlatform == Device.Android && e.PropertyName == CarouselLayout.SelectedItemProperty.PropertyName && !IsInitialized)
            {
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Initial Setup.
        /// </summary>
        public void Init()
        {
            // Going through -1 makes sure a change is raised even if the index is already 0.
            SelectedTabIndex = -1;
            SelectedTabIndex = 0;
        }

        /// <summary>
        /// Only unhooks the event; the carousel reference and BindingContext are kept.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_carouselLayout != null)
            {
                _carouselLayout.PropertyChanged -= CarouselLayoutPropertyChanged;
            }
        }

        /// <summary>
        /// Gets the carousel layout.
        /// </summary>
        /// <value>The carousel layout.</value>
        public CarouselLayout CarouselLayout => _carouselLayout;
    }
}
