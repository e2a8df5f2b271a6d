/*
 * Hosts the main bottom-tab shell. The constructor stores its services, hides the navigation bar,
 * applies a light status bar off Android, and drops the second tab when the feed is disabled.
 * Changing tabs copies the tab's title to the page and logs an analytics event built from it.
 * Reselecting a tab with pushed pages asks the bound view model to return that tab to its root.
 */
using System;
using BellaTo.Controls;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.Utils.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using TabbedPage = Xamarin.Forms.TabbedPage;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabbedPage : BottomNavTabPage
    {
        IStatusBarStyleHelper _statusBarStyledHelper;
        private readonly IAnalyticsService _analyticsService;

        public MainTabbedPage(IStatusBarStyleHelper statusBarStyledHelper,
            IAnalyticsService analyticsService)
        {
            _statusBarStyledHelper = statusBarStyledHelper;
            _analyticsService = analyticsService;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform != Device.Android)
            {
                _statusBarStyledHelper.SetLightTheme();
            }

            // CurrentPage is only available after InitializeComponent has built the children, so
            // the title is copied here.
            Title = CurrentPage.Title;
            this.CurrentPageChanged += OnCurrentPageChanged;
            this.TabReselected += OnTabReselected;

            if (Config.IsFeedEnable == FeedEnableEnum.Disable)
            {
                // Index 1 is the second child declared in XAML; removing it shifts every later tab
                // down by one.
                Children.RemoveAt(1);
            }

        }
      
        protected void OnCurrentPageChanged(object sender, EventArgs e)
        {
            Title = CurrentPage.Title;
            // A tab titled "Events" yields Constants.NavigatedTo followed by "_events_tab"; a null
            // title would throw here.
            string eventName = Constants.NavigatedTo + "_" + Title.ToLower() + "_tab";
            _analyticsService.LogEvent(eventName, Settings.UserId, DateTime.Now.ToString());
        }

        private void OnTabReselected(object sender, EventArgs e)
        {
            // Acts only when the tab's stack is deeper than its root; titles not listed below fall
            // through with no action.
            if (CurrentPage is NavigationPage np && np.RootPage != np.CurrentPage) //After back able to tap to navigate to root
            {
                switch(CurrentPage.Title)
                {
                    case "Events":
                        ViewModel?.NavigateToSchedule?.Execute(null);
                        return;
                    case "Feed":
                        ViewModel?.NavigateToFeed?.Execute(null);
                        return;
                    case "Building":
                        ViewModel?.NavigateToMyBuilding?.Execute(null);
                        return;
                    case "Services":
                        ViewModel?.NavigateToServices?.Execute(null);
                        return;
                    case "Account":
                        ViewModel?.NavigateToAccount?.Execute(null);
                        return;
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reapplied on each appearance, so swiping between tabs stays off on Android.
            On<Android>().SetIsSwipePagingEnabled(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// A BindingContext of another type makes this cast throw; a null one stays null, so the ?.
        /// calls do nothing.
        /// </summary>
        private ViewModels.MainTabbedPageViewModel ViewModel => (ViewModels.MainTabbedPageViewModel)BindingContext;
    }
}
