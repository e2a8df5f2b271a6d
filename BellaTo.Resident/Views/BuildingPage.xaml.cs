/*
 * Hides the navigation bar, keeps the binding context as a BuildingPageViewModel, and passes each
 * tapped StackLayout's AppAttribute to that view model for navigation.
 */
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.ViewModels.Building;
using System;
using Xamarin.Forms;

namespace BellaTo.Resident.Views
{
    public partial class BuildingPage : ContentPage
    {
        BuildingPageViewModel _vm;

        public BuildingPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The "as" cast stores null when the context is another type, so later taps do
            // nothing.
            _vm = BindingContext as BuildingPageViewModel;
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var selectedItem = (sender as StackLayout).BindingContext as AppAttribute;
            _vm?.BuildingInternalServiceNavigation(selectedItem);
        }
    }
}
