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

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsPage : ContentPage
    {
        EventsPageViewModel _vm;
        IPopupNavigation _popupNavigation;

        public EventsPage()
        {
            // Resolved from the Prism container because this page is built with a parameterless
            // constructor.
            var containerProvider = (App.Current as PrismApplication).Container;
            _popupNavigation = containerProvider.Resolve<IPopupNavigation>();

            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            _vm = BindingContext as EventsPageViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if(_vm != null)
            {
                // The command is assigned on every appearance, replacing any earlier one, so it
                // stays bound to this page's popup handling; if the binding context is not yet an
                // EventsPageViewModel, the command is not set.
                _vm.OpenPopupCommand = new DelegateCommand<Event>(async (e) =>
                {
                    await OnOpenPopup(e);
                });
            }
        }

        async Task OnOpenPopup(Event e)
        {
            // Only a credit-paid event the user already attends asks for confirmation; every other
            // tap goes straight to AttendCommand.
            if(e.EventPaymentType == EventPaymentType.credits && e.IsAttending)
            {
                await CreateCancelReservationPopupAsync(e);
            }
            else
            {
                _vm.AttendCommand?.Execute(e);
            }
        }

        async Task CreateCancelReservationPopupAsync(Event e)
        {
            // Refund only when the start is strictly more than an hour away and the booking was
            // paid; exactly 60 minutes before start gives no refund, matching the popup text.
            if(e.StartTime > DateTimeOffset.Now.AddHours(1) && e.IsPaid)
            {
                _vm.GetRefund = true;
            }
            else
            {
                _vm.GetRefund = false;
            }

            var p = new ActionPopupView(_vm.AttendCommand,
                                        _popupNavigation,
                                        "Confirm your cancellation?", 
                                        "Refunds credits are given for cancellations more than 60 mins from start time. No refund credits for cancellations 60 mins or less from start time.", 
                                        "Confirm", 
                                        "Discard",
                                        e);
            
            await _popupNavigation.PushAsync(p, true);    
        }
    }
}
