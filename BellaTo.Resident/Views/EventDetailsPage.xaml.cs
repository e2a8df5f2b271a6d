/*
 * Shows one event's details in a page built entirely in code, where a StateContainer bound to the
 * view model's State switches between a loading spinner, the scrollable event view and an error
 * view. The constructor builds the controls first, then wires the attend and accept buttons to
 * OpenPopup. OpenPopup either runs the view model's AttendCommand directly or, for a paid event
 * already attended, sets the refund flag and pushes a confirmation popup. The view model is
 * captured whenever the binding context changes, and the popup path reads it.
 */
using Acr.UserDialogs;
using BellaTo.Controls;
using BellaTo.Resident.ViewModels.Events;
using BellaTo.Utils.Enums;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;
using Rg.Plugins.Popup.Pages;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using BellaTo.Controls.StateManager;
using BellaTo.Converters;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailsPage : ContentPage
    {
        /// <summary>
        /// Stays null unless BindingContext is an EventDetailsPageViewModel, and OpenPopup
        /// dereferences it without a check.
        /// </summary>
        EventDetailsPageViewModel _vm;
        private readonly IPopupNavigation _popupNavigation;
        /// <summary>
        /// Created in InitializeComponent, not in XAML, so the constructor can assign its command
        /// afterwards.
        /// </summary>
        Button attendButton;
        Button acceptButton;

        public EventDetailsPage(IPopupNavigation popupNavigation)
        {
            _popupNavigation = popupNavigation;
            // Must run before the command assignments below, because it is what creates
            // attendButton and acceptButton.
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);

            // Both buttons share one handler; the IsInvited bindings show the attend button only
            // when not invited and the accept button only when invited.
            attendButton.Command = new Prism.Commands.DelegateCommand(async () =>
            {
                await OpenPopup();
            });

            acceptButton.Command = new Prism.Commands.DelegateCommand(async () =>
            {
                await OpenPopup();
            });

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The `as` cast yields null for a context of any other type.
            _vm = BindingContext as EventDetailsPageViewModel;
        }

        async Task OpenPopup()
        {
            // Only a paid event the user already attends goes through confirmation; every
            // other case runs the attend action directly.
            if (_vm.Event.EventPaymentType == EventPaymentType.Paid && _vm.Event.IsAttending == true)
            {
                await CreateCancelReservationPopupAsync();
            }
            else
            {
                _vm.AttendCommand?.Execute(null);
            }
        }

        private async Task CreateCancelReservationPopupAsync()
        {
            // The strict comparison puts exactly 60 minutes on the no-refund side. For example, an
            // event starting 90 minutes from now with IsPaid set gives GetRefund true, while one
            // starting in 45 or 60 minutes gives false.
            if ((_vm.Event.StartTime > DateTimeOffset.Now.AddHours(1)) && (_vm.Event.IsPaid))
            {
                _vm.GetRefund = true;
            }
            else
            {
                _vm.GetRefund = false;
            }
            // GetRefund is set before the popup is built, so the value is already on the view
            // model when the popup is handed AttendCommand.
            var confirmView = new ActionPopupView(_vm.AttendCommand, _popupNavigation, "Confirm your cancellation?", "Refunds credits are given for cancellations more than 60 mins from start time. No refund credits for cancellations 60 mins or less from start time.", "Confirm", "Discard", null, null);
            await _popupNavigation.PushAsync(confirmView);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Builds the page in code, like the templates below: the event, who is going, and the
        /// attend, accept and decline buttons.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ImageSourceNullConverter", new ImageSourceNullConverter());
            Resources.Add("IsInterestedToImageSourceConverter", new IsInterestedToImageSourceConverter());

            var titleView = new CustomNavigationTitleView();
            NavigationPage.SetTitleView(this, titleView);

            var stateContainer = new StateContainer();
            stateContainer.SetBinding(StateContainer.StateProperty, new Binding("State"));
            stateContainer.Conditions.Add(new StateCondition
            {
                State = "Loading",
                Content = new ActivityIndicator { IsRunning = true, Style = (Style)FindResource("loadingActivityIndicatorStyle") }
            });

            var image = new CachedImage { Aspect = Aspect.AspectFill, HeightRequest = 200, ErrorPlaceholder = "empty", LoadingPlaceholder = "empty" };
            image.SetBinding(CachedImage.SourceProperty, new Binding("Event.ImagePath", converter: (IValueConverter)FindResource("ImageSourceNullConverter"), converterParameter: "empty"));
            var name = new Label { FontSize = 20, FontFamily = (string)FindResource("Bold") };
            name.SetBinding(Label.TextProperty, new Binding("Event.Name"));
            var time = new Label();
            time.SetBinding(Label.TextProperty, new Binding("Event", converter: new EventToDurationConverter(), converterParameter: "LongTime"));
            var place = new Label();
            place.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding("Event.BuildingName"), new Binding("Event.Room"), new Binding("Event.Floor") },
                StringFormat = "{0}, room {1}, floor {2}"
            });
            var price = new Label();
            price.SetBinding(Label.TextProperty, new Binding("Event.Price", stringFormat: "Cost: ${0}"));
            price.SetBinding(VisualElement.IsVisibleProperty, new Binding("Event.EventPaymentType", converter: new EventPaymentTypeToPriceVisibillityConverter()));
            var free = new Label { Text = "Free" };
            free.SetBinding(VisualElement.IsVisibleProperty, new Binding("Event.EventPaymentType", converter: new InverseEventPaymentTypeToPriceVisibillityConverter()));
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding("Event.Description"));

            var goingTitle = new Label { Text = "Who's going", FontFamily = (string)FindResource("Bold") };
            var showAttendees = new TapGestureRecognizer();
            showAttendees.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowAttendeesCommand"));
            goingTitle.GestureRecognizers.Add(showAttendees);
            var goingList = new ListView { HeightRequest = 50, ItemTemplate = CreateInterestedTemplate(), SelectionMode = ListViewSelectionMode.None };
            goingList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("IsGoingList"));
            goingList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGoingList", converter: new ListVisibilityConverter()));
            var noGoingList = new ListView { HeightRequest = 50, ItemsSource = new[] { string.Empty }, ItemTemplate = CreateNoInterestedTemplate(), SelectionMode = ListViewSelectionMode.None };
            noGoingList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGoingList", converter: new InverseListVisibilityConverter()));

            attendButton = new Button { Style = (Style)FindResource("buttonStyle") };
            attendButton.SetBinding(Button.TextProperty, new Binding("Event.IsAttending", converter: new EventIsAttendingToAttendButtonTextConverter(), converterParameter: free));
            attendButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInvited", converter: new InversBooleanConverter()));
            acceptButton = new Button { Style = (Style)FindResource("buttonStyle") };
            acceptButton.SetBinding(Button.TextProperty, new Binding("Event.IsAttending", converter: new EventIsAttendingToAttendButtonTextConverter(), converterParameter: free));
            acceptButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInvited"));
            var declineButton = new Button { Text = "Decline", Style = (Style)FindResource("buttonStyle") };
            declineButton.SetBinding(Button.CommandProperty, new Binding("DeclineCommand"));
            declineButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInvited"));

            var refreshView = new RefreshView
            {
                Content = new ScrollView
                {
                    Content = new StackLayout
                    {
                        Padding = new Thickness(20, 0, 20, 20),
                        Children = { image, name, time, place, price, free, description, goingTitle, goingList, noGoingList, attendButton, acceptButton, declineButton }
                    }
                }
            };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsBusy"));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand"));
            stateContainer.Conditions.Add(new StateCondition { State = "Normal", Content = refreshView });

            var errorView = new ErrorStateView { IsLogOutVisible = true };
            errorView.SetBinding(ErrorStateView.ErrorTextProperty, new Binding("Error"));
            errorView.SetBinding(ErrorStateView.RetryButtonTextProperty, new Binding("RetryButtonText"));
            errorView.SetBinding(ErrorStateView.RetryCommandProperty, new Binding("RetryCommand"));
            errorView.SetBinding(ErrorStateView.LogOutCommandProperty, new Binding("LogOutCommand"));
            stateContainer.Conditions.Add(new StateCondition { State = "Error", Content = errorView });

            Content = stateContainer;
        }

        /// <summary>
        /// Builds one cell per IsGoingList item, binding to the item's ImagePath and IsChoosen.
        /// </summary>
        private DataTemplate CreateInterestedTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 40,
                    HeightRequest = 40
                };

                var photo = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("profile_photo_small"),
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("profile_photo_small")
                };
                // As with the event image, the placeholder name is passed as the converter
                // parameter for a missing path.
                photo.SetBinding(CachedImage.SourceProperty, new Binding("ImagePath", converter: (IValueConverter)FindResource("ImageSourceNullConverter"), converterParameter: "profile_photo_small"));
                photo.Transformations.Add(new CircleTransformation());
                grid.Children.Add(photo);

                var interestedBadge = new Image
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = 18,
                    HeightRequest = 18,
                    Margin = new Thickness(5, 5, 0, 0)
                };
                // The badge at the bottom-right overlaps the round photo because both share the
                // single grid cell.
                interestedBadge.SetBinding(Image.SourceProperty, new Binding("IsChoosen", converter: (IValueConverter)FindResource("IsInterestedToImageSourceConverter")));
                grid.Children.Add(interestedBadge);

                return new ViewCell { View = grid };
            });
        }

        private DataTemplate CreateNoInterestedTemplate()
        {
            // The no-attendee list is given a single empty-string item, so this cell appears once
            // and shows fixed text.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = "Be First To RSVP!",
                    TextColor = (Color)FindResource("UnselectedItemColor"),
                    FontSize = 12,
                    FontFamily = (string)FindResource("Medium")
                };

                var stack = new StackLayout();
                stack.Children.Add(label);

                return new ViewCell { View = stack };
            });
        }

        private object FindResource(string key)
        {
            // Page-level resources win over application resources with the same key; on a page
            // miss, the key is looked up in Application.Current.Resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
