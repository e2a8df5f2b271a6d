using BellaTo.Controls;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Controls.StateManager;
using BellaTo.Converters;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Resident.Views
{
    public partial class EventsPage : ContentPage
    {
        public EventsPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            page = this;

            Resources = new ResourceDictionary();
            Resources.Add("EventToDurationConverter", new EventToDurationConverter());
            Resources.Add("ImageSourceNullConverter", new ImageSourceNullConverter());
            Resources.Add("InversBooleanConverter", new InversBooleanConverter());
            Resources.Add("EventPaymentTypeToPriceVisibillityConverter", new EventPaymentTypeToPriceVisibillityConverter());
            Resources.Add("InverseEventPaymentTypeToPriceVisibillityConverter", new InverseEventPaymentTypeToPriceVisibillityConverter());
            Resources.Add("EventStatusToVisibillityConverter", new EventStatusToVisibillityConverter());
            Resources.Add("EventIsAttendingToAcceptButtonBackgroundColorConverter", new EventIsAttendingToAcceptButtonBackgroundColorConverter());
            Resources.Add("EventIsAttendingToAcceptButtonTextColorConverter", new EventIsAttendingToAcceptButtonTextColorConverter());
            Resources.Add("EventIsAttendingToAttendButtonTextConverter", new EventIsAttendingToAttendButtonTextConverter());

            var backgroundColorConverter = new EventTypeFilterToBackroundColorConverter();
            backgroundColorConverter.ActiveBackgroundColor = Color.White;
            backgroundColorConverter.InactiveBackgroundColor = (Color)FindResource("GreyBackroundColor");
            Resources.Add("EventTypeFilterToBackroundColorConverter", backgroundColorConverter);

            var textColorConverter = new EventTypeFilterToTextColorConverter();
            textColorConverter.ActiveBackgroundColor = Color.Black;
            textColorConverter.InactiveBackgroundColor = (Color)FindResource("DarkGrey");
            Resources.Add("EventTypeFilterToTextColorConverter", textColorConverter);

            var textConverter = new EventTypeFilterToTextConverter();
            Resources.Add("EventTypeFilterToTextConverter", textConverter);
            Resources.Add("IsSharedEventToVisibilityConverter", new IsSharedEventToVisibilityConverter());

            Icon = "events";

            var titleView = new CustomNavigationTitleView();
            titleView.SetValue(CustomNavigationTitleView.BackButtonIsEnabledProperty, false);
            titleView.SetValue(CustomNavigationTitleView.BackButtonIsVisibleProperty, false);
            titleView.SetBinding(CustomNavigationTitleView.FirstToolbarButtonCommandProperty, new Binding("EventFilterCommand"));
            titleView.SetValue(CustomNavigationTitleView.FirstToolbarButtonImageProperty, "filter");
            titleView.SetBinding(CustomNavigationTitleView.FirstToolbarButtonIsEnabledProperty, new Binding("IsFilterVisible"));
            titleView.SetBinding(CustomNavigationTitleView.FirstToolbarButtonIsVisibleProperty, new Binding("IsFilterVisible"));
            NavigationPage.SetTitleView(this, titleView);

            var rootLayout = new StackLayout
            {
                BackgroundColor = (Color)FindResource("GreyBackroundColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var filterPicker = new EventTypeFilterPicker();
            filterPicker.SetBinding(EventTypeFilterPicker.AllFilterBackgroundColorProperty,
                new Binding("EventTypeFilter", converter: backgroundColorConverter, converterParameter: EventTypeFilterEnum.All));
            filterPicker.SetBinding(EventTypeFilterPicker.AllFilterEventCountProperty, new Binding("AllFilterEventCount"));
            filterPicker.SetBinding(EventTypeFilterPicker.AllFilterTextColorProperty,
                new Binding("EventTypeFilter", converter: textColorConverter, converterParameter: EventTypeFilterEnum.All));
            filterPicker.SetBinding(EventTypeFilterPicker.AppointmentsFilterBackgroundColorProperty,
                new Binding("EventTypeFilter", converter: backgroundColorConverter, converterParameter: EventTypeFilterEnum.Appointments));
            filterPicker.SetBinding(EventTypeFilterPicker.AppointmentsFilterEventCountProperty, new Binding("AppointmentsFilterEventCount"));
            filterPicker.SetBinding(EventTypeFilterPicker.AppointmentsFilterTextColorProperty,
                new Binding("EventTypeFilter", converter: textColorConverter, converterParameter: EventTypeFilterEnum.Appointments));
            filterPicker.SetBinding(EventTypeFilterPicker.EventTypeFilterProperty, new Binding("EventTypeFilter"));
            filterPicker.SetBinding(EventTypeFilterPicker.EventsFilterBackgroundColorProperty,
                new Binding("EventTypeFilter", converter: backgroundColorConverter, converterParameter: EventTypeFilterEnum.Events));
            filterPicker.SetBinding(EventTypeFilterPicker.EventsFilterEventCountProperty, new Binding("EventsFilterEventCount"));
            filterPicker.SetBinding(EventTypeFilterPicker.EventsFilterTextColorProperty,
                new Binding("EventTypeFilter", converter: textColorConverter, converterParameter: EventTypeFilterEnum.Events));
            rootLayout.Children.Add(filterPicker);

            var stateContainer = new StateContainer
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            stateContainer.SetBinding(StateContainer.StateProperty, new Binding("State"));

            var loadingIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Style = (Style)FindResource("loadingActivityIndicatorStyle")
            };
            stateContainer.Conditions.Add(new StateCondition { State = "Loading", Content = loadingIndicator });

            listView = new ListView(ListViewCachingStrategy.RecycleElement);
            listView.BackgroundColor = (Color)FindResource("GreyBackroundColor");
            listView.SetBinding(ListView.IsRefreshingProperty, new Binding("IsRefreshing"));
            listView.SetBinding(ListView.ItemsSourceProperty, new Binding("Events"));
            listView.SetBinding(ListView.RefreshCommandProperty, new Binding("RefreshCommand"));
            listView.Style = (Style)FindResource("ListViewWithPullToRefreshStyle");

            var infiniteScrollBehavior = new InfiniteScrollBehavior();
            infiniteScrollBehavior.SetBinding(InfiniteScrollBehavior.IsLoadingMoreProperty, new Binding("IsWorking"));
            listView.Behaviors.Add(infiniteScrollBehavior);

            var footer = new Grid { Padding = new Thickness(6d) };
            footer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsWorking"));
            var hiddenTrigger = new Trigger(typeof(Grid))
            {
                Property = VisualElement.IsVisibleProperty,
                Value = false
            };
            hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
            footer.Triggers.Add(hiddenTrigger);
            footer.Children.Add(new Label
            {
                FontFamily = (string)FindResource("Regular"),
                HorizontalOptions = LayoutOptions.Center,
                Text = "Loading...",
                TextColor = (Color)FindResource("UnselectedItemColor"),
                VerticalOptions = LayoutOptions.Center
            });
            listView.Footer = footer;

            listView.ItemTemplate = new DataTemplate(LoadEventTemplate);
            stateContainer.Conditions.Add(new StateCondition { State = "Normal", Content = listView });

            var errorView = new ErrorStateView();
            errorView.SetBinding(ErrorStateView.ErrorTextProperty, new Binding("Error"));
            errorView.SetValue(ErrorStateView.IsLogOutVisibleProperty, true);
            errorView.SetBinding(ErrorStateView.LogOutCommandProperty, new Binding("LogOutCommand"));
            errorView.SetValue(ErrorStateView.RetryButtonTextProperty, "Retry");
            errorView.SetBinding(ErrorStateView.RetryCommandProperty, new Binding("RetryCommand"));
            stateContainer.Conditions.Add(new StateCondition { State = "Error", Content = errorView });

            var noDataView = new ErrorStateView();
            noDataView.SetBinding(ErrorStateView.ErrorTextProperty, new Binding("EventTypeFilter", converter: textConverter));
            noDataView.SetValue(ErrorStateView.RetryButtonTextProperty, "Refresh");
            noDataView.SetBinding(ErrorStateView.RetryCommandProperty, new Binding("RetryCommand"));
            stateContainer.Conditions.Add(new StateCondition { State = "NoData", Content = noDataView });

            rootLayout.Children.Add(stateContainer);

            Content = rootLayout;
        }

        /// <summary>
        /// Looks in this page's dictionary first, then the application's; a key missing from both
        /// makes the application indexer throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current?.Resources[key];
        }
    }
}
