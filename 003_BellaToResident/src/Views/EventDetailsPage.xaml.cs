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
using Xamarin.CustomControls;
using Color = Xamarin.Forms.Color;
using Rg.Plugins.Popup.Pages;
using BellaTo.Resident.Models;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailsPage : ContentPage
    {
        EventDetailsPageViewModel _vm;
        private readonly IPopupNavigation _popupNavigation;

        public EventDetailsPage(IPopupNavigation popupNavigation)
        {
            _popupNavigation = popupNavigation;
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);

            // Both buttons share one flow, so attend and accept behave the same.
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
            // Stays null until a view model of this type is bound; OpenPopup then throws if a
            // button is pressed.
            _vm = BindingContext as EventDetailsPageViewModel;
        }

        async Task OpenPopup()
        {
            // Only a credit-paid event the user already attends goes through confirmation; every
            // other case runs the attend action directly.
            if (_vm.Event.EventPaymentType == EventPaymentType.Credits && _vm.Event.IsAttending == true)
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
            var popupNavigation = _popupNavigation;
            // Refund applies only to a paid booking whose start is more than one hour away;
            // exactly one hour or less gives no refund, e.g. starting 60 minutes from now fails
            // the check.
            if ((_vm.Event.StartTime > DateTimeOffset.Now.AddHours(1)) && (_vm.Event.IsPaid))
            {
                _vm.GetRefund = true;
            }
            else
            {
                _vm.GetRefund = false;
            }
            // The popup runs the same attend action on confirm, so the view model reads GetRefund,
            // set just above, when cancelling.
            var confirmView = new ActionPopupView(_vm.AttendCommand, popupNavigation, "Confirm your cancellation?", "Refunds credits are given for cancellations more than 60 mins from start time. No refund credits for cancellations 60 mins or less from start time.", "Confirm", "Discard", null, null);
            await popupNavigation.PushAsync(confirmView);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
