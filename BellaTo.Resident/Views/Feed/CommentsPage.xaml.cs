/*
 * Shows the comments screen, and holds app-wide state only while it is visible: on appearing it
 * sets the Android soft keyboard mode to pan and opens the real-time connection, and on
 * disappearing it restores resize and disconnects.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BellaTo.Utils.Managers.Abstract;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using BellaTo.Resident.ViewModels.Feed;

namespace BellaTo.Resident.Views.Feed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentsPage
    {
        CommentsPageViewModel _vm;

        readonly IRealTimeManager _realTimeManager;

        public CommentsPage(IRealTimeManager realTimeManager)
        {
            _realTimeManager = realTimeManager;

            InitializeComponent();

            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The `as` cast leaves _vm null when the binding context is not a
            // CommentsPageViewModel.
            _vm = BindingContext as CommentsPageViewModel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The mode applies to the whole application, so OnDisappearing must set Resize back
            // for other pages.
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);

            await _realTimeManager.Connect();
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            Xamarin.Forms.Application.Current.On<Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

            await _realTimeManager.Disconnect();
        }
    }
}
