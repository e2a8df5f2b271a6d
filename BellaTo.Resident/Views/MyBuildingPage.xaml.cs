/*
 * Code-behind for a building page that hides the back button, keeps the binding context as its
 * view model and routes image taps to it. Attribute taps pass the tapped image's AppAttribute to
 * the view model's navigation. Note taps remember the image and switch its tooltip on. Leaving the
 * page switches that remembered tooltip off.
 */
using System;
using BellaTo.Resident.ViewModels.Building;
using BellaTo.Domain.Model.Domain;
using BellaTo.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyBuildingPage : ContentPage
    {
        /// <summary>
        /// Null when the binding context is not a MyBuildingPageViewModel, so attribute taps then
        /// do nothing through the null-conditional call.
        /// </summary>
        MyBuildingPageViewModel _vm;

        Image noteImage;
        public MyBuildingPage()
        {
			this.InitializeComponent();

            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            _vm = this.BindingContext as MyBuildingPageViewModel;
        }

        private void AppAtributeTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var selectedService = (sender as Image).BindingContext as AppAttribute;

            _vm?.BuildingInternalServiceNavigation(selectedService);
        }

        private void NoteTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Keeps the image only when its binding context is an AppAttribute, so other taps are
            // ignored.
            Image image = (sender as Image).BindingContext as AppAttribute != null ? sender as Image : null;

            if (image != null)
            {
                noteImage = sender as Image;

                // Clearing the flag and setting it again lets a tapped note show its tooltip each
                // time, not only on the first tap, also after OnDisappearing cleared it.
                TooltipEffect.SetHasTooltip(noteImage, false);
                TooltipEffect.SetHasTooltip(noteImage, true);

            }
        }

        protected override void OnDisappearing()
        {
            // Only the last tapped note is held, so only its tooltip is cleared here.
            if (noteImage != null && TooltipEffect.GetHasTooltip(noteImage))
            {
                TooltipEffect.SetHasTooltip(noteImage, false);
            }
        }
    }
}
