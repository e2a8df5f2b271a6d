using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// Holds only bindable settings with no drawing logic; each platform renderer reads these
    /// values to build the native tab bar.
    /// </summary>
    public class TabBarAndroidView : View
    {
        #region Constructor

        public TabBarAndroidView()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Fill;
            // On iOS a fixed height of 50 is requested; other platforms keep their own height.
            if (Device.RuntimePlatform == Device.iOS)
            {
                HeightRequest = 50;
            }
        }

        #endregion

        #region Public Fields
        /// <summary>
        /// Gets or sets a value to determine whether the control has loaded.
        /// </summary>
        /// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
        public bool IsInitialized { get; set; }

        #endregion

        #region ItemsSource

        /// <summary>
        /// Untyped IList, so any list of tab items can be bound; null by default, meaning no tabs
        /// until it is set.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource),
            typeof(IList),
            typeof(TabBarAndroidView),
            defaultValue: null,
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>The items source.</value>
        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        #endregion

        #region ItemTemplate

        /// <summary>
        /// Tab layouts as DataTemplates; the type does not tie their count to ItemsSource, so keep
        /// the two lists aligned.
        /// </summary>
        public static readonly BindableProperty ItemsTemplateProperty = BindableProperty.Create(
            nameof(ItemsTemplate),
            typeof(IList<DataTemplate>),
            typeof(TabBarAndroidView),
            defaultValue: null,
            BindingMode.OneWay);

        /// <summary>
        /// Gets or sets the layout of the Tabs.
        /// </summary>
        /// <value>The items template.</value>
        public IList<DataTemplate> ItemsTemplate
        {
            get => (IList<DataTemplate>)GetValue(ItemsTemplateProperty);
            set => SetValue(ItemsTemplateProperty, value);
        }

        #endregion

        #region ContentTittle


        /// <summary>
        /// Attached property set on each content page to supply its tab title; it defaults to an
        /// empty string rather than null.
        /// </summary>
        public static readonly BindableProperty ContentTittleProperty =
          BindableProperty.CreateAttached("ContentTittle", typeof(string), typeof(TabBarAndroidView), string.Empty);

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

        #endregion

        #region TabIndicatorColor

        /// <summary>
        /// The default indicator colour comes from this hex value; bind the property to change it.
        /// </summary>
        public static readonly BindableProperty TabIndicatorColorProperty =
          BindableProperty.Create(nameof(TabIndicatorColor), typeof(Color), typeof(TabBarAndroidView), Color.FromHex("#e11b22"));

        /// <summary>
        /// Gets or sets the color of the tab indicator.
        /// </summary>
        public Color TabIndicatorColor
        {
            get => (Color)GetValue(TabIndicatorColorProperty);
            set => SetValue(TabIndicatorColorProperty, value);
        }

        #endregion

        #region SelectedTabTextColor
        /// <summary>
        /// Selected and unselected text colours default to black and gray, so the selected tab
        /// stands out without extra setup.
        /// </summary>
        public static readonly BindableProperty SelectedTabTextColorProperty =
          BindableProperty.Create(nameof(SelectedTabTextColor), typeof(Color), typeof(TabBarAndroidView), Color.Black);

        /// <summary>
        /// Gets or sets the color of the selected tab text.
        /// </summary>
        public Color SelectedTabTextColor
        {
            get => (Color)GetValue(SelectedTabTextColorProperty);
            set => SetValue(SelectedTabTextColorProperty, value);
        }

        #endregion

        #region UnselectedTabTextColor

        public static readonly BindableProperty UnselectedTabTextColorProperty =
          BindableProperty.Create(nameof(UnselectedTabTextColor), typeof(Color), typeof(TabBarAndroidView), Color.Gray);

        /// <summary>
        /// Gets or sets the color of the unselected tab text.
        /// </summary>
        public Color UnselectedTabTextColor
        {
            get => (Color)GetValue(UnselectedTabTextColorProperty);
            set => SetValue(UnselectedTabTextColorProperty, value);
        }

        #endregion

        #region TabBackgroundColor

        /// <summary>
        /// Light grey default background built from RGB 245,245,245.
        /// </summary>
        public static readonly BindableProperty TabBackgroundColorProperty =
         BindableProperty.Create(nameof(TabBackgroundColor), typeof(Color), typeof(TabBarAndroidView), Color.FromRgb(245, 245, 245));

        /// <summary>
        /// Gets or sets the color of the tab background.
        /// </summary>
        public Color TabBackgroundColor
        {
            get => (Color)GetValue(TabBackgroundColorProperty);
            set => SetValue(TabBackgroundColorProperty, value);
        }

        #endregion
    }
}
