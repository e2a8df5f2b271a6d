using BellaTo.Resident.ViewModels.Feed;
using BellaTo.Utils.Managers.Abstract;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SocialFeedPage : ContentPage
    {
        SocialFeedPageViewModel _vm;
		private IRealTimeManager _realTimeManager;
		public SocialFeedPage ()
		{
			// The manager is resolved from the running Prism container because the page is built
			// without constructor injection.
			_realTimeManager = (Prism.PrismApplicationBase.Current as PrismApplication).Container.Resolve<IRealTimeManager>();
			InitializeComponent ();
			NavigationPage.SetHasBackButton(this, false);
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // This is null when the new context is not a SocialFeedPageViewModel.
            _vm = BindingContext as SocialFeedPageViewModel;
        }
		protected async override void OnAppearing()
		{
			base.OnAppearing();
			// Connect runs on every appearance and Disconnect on every disappearance, so the
			// real-time connection stays open only while the page is on screen.
			await _realTimeManager.Connect();
		}
		protected async override void OnDisappearing()
		{
			base.OnDisappearing();
			await _realTimeManager.Disconnect();
		}
	}
}
