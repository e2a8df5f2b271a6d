/*
 * Builds the residents' events screen entirely in code and decides what a tap on an event's attend
 * button does. The constructor resolves the popup navigator from the Prism container, builds the
 * layout, and then gives the list its row template. That order matters because the template binds
 * its commands through the listView field that the layout step creates. Whenever the page appears
 * with a view model bound, the view model's OpenPopupCommand is replaced with a handler. That
 * handler either pushes a cancellation confirmation or runs AttendCommand directly, using the view
 * model cached when the binding context last changed.
 */
using System;
using System.Threading.Tasks;
using BellaTo.Controls;
using BellaTo.Domain;
using BellaTo.Resident.ViewModels;
using BellaTo.Utils.Enums;
using Prism.Commands;
using Prism.Ioc;
using Prism.Unity;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Controls.InfiniteScrolling;
using BellaTo.Controls.StateManager;
using BellaTo.Converters;
using FFImageLoading.Forms;
using BellaTo.Utils;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ContentPage
    {
        /// <summary>
        /// Set from BindingContext and stays null until an EventsPageViewModel is bound; while it
        /// is null, OnAppearing wires no popup command.
        /// </summary>
        EventsPageViewModel _vm;
        /// <summary>
        /// Resolved once in the constructor and used for every confirmation popup this page pushes.
        /// </summary>
        IPopupNavigation _popupNavigation;
        ContentPage page;
        ListView listView;

        public EventsPage()
        {
            // The cast expects App.Current to be a PrismApplication, because its container
            // supplies the popup navigator.
            var containerProvider = (App.Current as PrismApplication).Container;
            _popupNavigation = containerProvider.Resolve<IPopupNavigation>();

            InitializeComponent();
			// Must run after InitializeComponent, because listView is created there and the
			// template's command bindings use it as their source.
			listView.ItemTemplate = CreateEventTemplate();
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The as-cast gives null for any other context type, and OnAppearing then skips the
            // command wiring.
            _vm = BindingContext as EventsPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(_vm != null)
            {
                // A new command is assigned on each appearance; the row buttons reach it through
                // the list's BindingContext, not through the event item.
                _vm.OpenPopupCommand = new DelegateCommand<Event>(async (selectedEvent) =>
                {
                    await OnOpenPopup(selectedEvent);
                });
            }
        }

        async Task OnOpenPopup(Event selectedEvent)
        {
            // Only a paid event the user already attends asks for confirmation; every other
            // tap goes straight to AttendCommand.
            if(selectedEvent.EventPaymentType == EventPaymentType.Paid && selectedEvent.IsAttending)
            {
                await CreateCancelReservationPopupAsync(selectedEvent);
            }
            else
            {
                _vm.AttendCommand?.Execute(selectedEvent);
            }
        }

        async Task CreateCancelReservationPopupAsync(Event selectedEvent)
        {
            // A refund is flagged only for paid events that start strictly more than an hour from
            // now. An event starting in 90 minutes sets GetRefund to true, while one starting in
            // 45 minutes sets it to false, in line with the popup text.
            if(selectedEvent.StartTime > DateTimeOffset.Now.AddHours(1) && selectedEvent.IsPaid)
            {
                _vm.GetRefund = true;
            }
            else
            {
                _vm.GetRefund = false;
            }

            // The popup receives AttendCommand, the popup navigator, its title, message and button
            // labels, and the selected event; GetRefund has already been set on the view model
            // before it is built.
            var confirmView = new ActionPopupView(_vm.AttendCommand,
                                        _popupNavigation,
                                        "Confirm your cancellation?", 
                                        "Refunds credits are given for cancellations more than 60 mins from start time. No refund credits for cancellations 60 mins or less from start time.", 
                                        "Confirm", 
                                        "Discard",
                                        selectedEvent);
            
            await _popupNavigation.PushAsync(confirmView, true);    
        }

        /// <summary>
        /// Builds the whole page by hand. It first starts a fresh Resources dictionary and
        /// registers the converters that the row template later looks up by key. It then sets the
        /// tab icon and a title view with the back button off and the filter button bound to
        /// EventFilterCommand and IsFilterVisible. Below the filter picker, a StateContainer shows
        /// the view whose State string, "Loading", "Normal", "Error" or "NoData", matches the bound
        /// State. In the "Normal" state it shows a recycling list with pull-to-refresh and infinite
        /// scroll. The list's footer gets zero height while IsWorking is false, so the hidden
        /// footer takes no space.
        /// </summary>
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
        /// Looks in the page's own dictionary first, then in the application's resources; keys such
        /// as GreyBackroundColor are never added locally, so they resolve at application level.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current?.Resources[key];
        }

		/// <summary>
		/// Shorthand for the row template; the cast expects the key to name one of the converters
		/// registered in InitializeComponent.
		/// </summary>
		IValueConverter FindConverter(string key) => (IValueConverter)FindResource(key);

		DataTemplate CreateEventTemplate()
		{
			// The factory builds one cell's view tree each time it is called; with RecycleElement
			// caching, cells are reused and rebound to other events.
			return new DataTemplate(() =>
			{
				// Tapping the whole entry opens the event details.
				var detailsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
				// The row's BindingContext is the event, so page commands are reached through
				// listView's BindingContext, and "." passes the event itself as the parameter.
				detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenDetailsCommand", source: listView));
				detailsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

				var eventImage = new CachedImage
				{
					Aspect = Aspect.AspectFill,
					ErrorPlaceholder = "empty",
					HeightRequest = 200,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					LoadingPlaceholder = "empty"
				};
				// The converter gets "empty" as its parameter, the same value used for both the
				// loading and the error placeholder.
				eventImage.SetBinding(CachedImage.SourceProperty, new Binding("ImagePath", converter: FindConverter("ImageSourceNullConverter"), converterParameter: "empty"));

				var eventPrivateStatusLabel = new Label
				{
					StyleId = "eventPrivateStatusLabel",
					IsVisible = false
				};
				Grid.SetRow(eventPrivateStatusLabel, 2);
				Grid.SetColumn(eventPrivateStatusLabel, 1);
				eventPrivateStatusLabel.SetBinding(VisualElement.IsEnabledProperty, new Binding("EventPrivateStatus", converter: FindConverter("EventStatusToVisibillityConverter")));

				// Date
				var monthLabel = new Label
				{
					FontFamily = (string)FindResource("Regular"),
					FontSize = 14,
					HorizontalTextAlignment = TextAlignment.Center,
					MaxLines = 1,
					TextColor = Config.AppColor,
					VerticalTextAlignment = TextAlignment.End
				};
				// The month, day and time labels all bind to the whole event through the same
				// converter and differ only in the parameter string, which is used as spelled.
				monthLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindConverter("EventToDurationConverter"), converterParameter: "Mounth"));

				var dayLabel = new Label
				{
					FontFamily = (string)FindResource("Regular"),
					FontSize = 26,
					HorizontalTextAlignment = TextAlignment.Center,
					MaxLines = 1,
					TextColor = Config.AppColor,
					VerticalTextAlignment = TextAlignment.End
				};
				dayLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindConverter("EventToDurationConverter"), converterParameter: "Day"));

				var dateLayout = new StackLayout
				{
					Margin = new Thickness(0, 2, 0, 0),
					HorizontalOptions = LayoutOptions.StartAndExpand,
					Orientation = StackOrientation.Vertical,
					Spacing = 1,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children = { monthLabel, dayLabel }
				};
				Grid.SetRow(dateLayout, 0);
				Grid.SetRowSpan(dateLayout, 2);
				Grid.SetColumn(dateLayout, 0);

				// Title and Subtitle
				var nameLabel = new Label
				{
					Margin = new Thickness(0, -2, 0, 0),
					FontFamily = (string)FindResource("Bold"),
					FontSize = 18,
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 1,
					TextColor = (Color)FindResource("LightBlack")
				};
				nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

				var lockImage = new Image
				{
					Margin = new Thickness(0, 2, 0, 2),
					Aspect = Aspect.AspectFit,
					HeightRequest = 15,
					Source = "ic_lock",
					VerticalOptions = LayoutOptions.Start,
					WidthRequest = 15
				};
				lockImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("EventPrivateStatus", converter: FindConverter("EventStatusToVisibillityConverter")));

				var titleLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 10,
					Children = { nameLabel, lockImage }
				};

				var timeLabel = new Label
				{
					FontFamily = (string)FindResource("Regular"),
					FontSize = 12,
					TextColor = (Color)FindResource("UnselectedItemColor")
				};
				timeLabel.SetBinding(Label.TextProperty, new Binding(".", converter: FindConverter("EventToDurationConverter"), converterParameter: "ShortTime"));

				var buildingLabel = new Label
				{
					FontFamily = (string)FindResource("Regular"),
					FontSize = 12,
					TextColor = Config.AppColor
				};
				buildingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("BuildingId", converter: FindConverter("IsSharedEventToVisibilityConverter")));
				buildingLabel.SetBinding(Label.TextProperty, new Binding("BuildingName"));

				var detailsLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Vertical,
					Spacing = 5,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children = { titleLayout, timeLabel, buildingLabel }
				};
				Grid.SetRow(detailsLayout, 0);
				Grid.SetRowSpan(detailsLayout, 2);
				Grid.SetColumn(detailsLayout, 1);
				Grid.SetColumnSpan(detailsLayout, 2);

				// Price
				var costLabel = new Label
				{
					FontFamily = (string)FindResource("Regular"),
					FontSize = 14,
					Text = "Cost: ",
					TextColor = (Color)FindResource("UnselectedItemColor")
				};

				var priceLabel = new Label
				{
					FontFamily = (string)FindResource("Bold"),
					FontSize = 14,
					TextColor = (Color)FindResource("TextColor")
				};
				// The format adds a dollar sign before the raw value, so a Price of 15 shows as
				// "$15".
				priceLabel.SetBinding(Label.TextProperty, new Binding("Price", stringFormat: "${0}"));

				var priceLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 5,
					Children = { costLabel, priceLabel }
				};
				Grid.SetRow(priceLayout, 2);
				Grid.SetColumn(priceLayout, 1);
				// The price row and freeLabel occupy the same cell, row 2 and column 1, and each
				// toggles its visibility from EventPaymentType through its own converter.
				priceLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("EventPaymentType", converter: FindConverter("EventPaymentTypeToPriceVisibillityConverter")));

				var freeLabel = new Label
				{
					StyleId = "label",
					FontFamily = (string)FindResource("Regular"),
					FontSize = 14,
					Text = "Free",
					TextColor = (Color)FindResource("UnselectedItemColor")
				};
				Grid.SetRow(freeLabel, 2);
				Grid.SetColumn(freeLabel, 1);
				freeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("EventPaymentType", converter: FindConverter("InverseEventPaymentTypeToPriceVisibillityConverter")));

				// Button
				var loadingIndicator = new ActivityIndicator
				{
					Margin = new Thickness(0, 1, 0, 0),
					HeightRequest = 25,
					HorizontalOptions = LayoutOptions.Center,
					IsRunning = true,
					Style = (Style)FindResource("loadingActivityIndicatorStyle"),
					VerticalOptions = LayoutOptions.Center,
					Color = Color.White
				};

				var background = new StackLayout
				{
					BackgroundColor = Config.AppColor,
					HeightRequest = 30,
					WidthRequest = 90,
					Children = { loadingIndicator }
				};
				// The spinner block shows while IsLoading is true; the button below binds its
				// visibility to IsLoading through InversBooleanConverter, so the two take turns in
				// the same spot.
				background.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading"));

				var attendingButton = new Button
				{
					Padding = new Thickness(0),
					BorderColor = Config.AppColor,
					FontSize = 12,
					HeightRequest = 30,
					Style = (Style)FindResource("buttonStyle"),
					WidthRequest = 90
				};
				attendingButton.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsAttending", converter: FindConverter("EventIsAttendingToAcceptButtonBackgroundColorConverter")));
				// Like the row tap, this reaches the page's view model, here its OpenPopupCommand,
				// which OnAppearing replaces; the event is passed as the parameter.
				attendingButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenPopupCommand", source: listView));
				attendingButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
				attendingButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", converter: FindConverter("InversBooleanConverter")));
				// The freeLabel view itself is passed to the text converter as its parameter.
				attendingButton.SetBinding(Button.TextProperty, new Binding("IsAttending", converter: FindConverter("EventIsAttendingToAttendButtonTextConverter"), converterParameter: freeLabel));
				attendingButton.SetBinding(Button.TextColorProperty, new Binding("IsAttending", converter: FindConverter("EventIsAttendingToAcceptButtonTextColorConverter")));

				var stackLayoutAttending = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0,
					VerticalOptions = LayoutOptions.End,
					Children = { background, attendingButton }
				};
				Grid.SetRow(stackLayoutAttending, 1);
				Grid.SetRowSpan(stackLayoutAttending, 2);
				Grid.SetColumn(stackLayoutAttending, 2);

				// The star widths 1.4, 5.6 and 3 add up to 10, giving the date, details and button
				// columns 14%, 56% and 30% of the width left after 20 units of padding on each
				// side. The rows are auto, 15 and 20 units high, so the button stack spanning rows
				// 1 and 2 has 35 units and is aligned to their end.
				var grid = new Grid
				{
					Margin = new Thickness(0, 10, 0, 12),
					Padding = new Thickness(20, 0),
					ColumnSpacing = 0,
					RowSpacing = 0,
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) }, // Date
						new ColumnDefinition { Width = new GridLength(5.6, GridUnitType.Star) }, // Title and Subtitle
						new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }, // Button
					},
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = 15 },
						new RowDefinition { Height = 20 }
					}
				};
				grid.Children.Add(eventPrivateStatusLabel);
				grid.Children.Add(dateLayout);
				grid.Children.Add(detailsLayout);
				grid.Children.Add(priceLayout);
				grid.Children.Add(freeLabel);
				grid.Children.Add(stackLayoutAttending);

				var content = new StackLayout
				{
					Margin = new Thickness(0, 12, 0, 0),
					BackgroundColor = Color.White,
					Orientation = StackOrientation.Vertical,
					Children = { eventImage, grid }
				};
				// The details tap covers both the image and the grid; the attend button carries
				// its own command.
				content.GestureRecognizers.Add(detailsTap);

				return new TransparentViewCell
				{
					View = content
				};
			});
		}
    }
}
