/*
 * Code-behind for a Xamarin.Forms page whose building entry, when tapped, asks the page's view
 * model to open a building-choice popup.
 */
using System;
using BellaTo.Utils.Helpers.Abstract;
using BellaTo.Resident.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseBuildingPage : ContentPage
    {
        private readonly IKeyboardHelper _keyboardHelper;

        public ChooseBuildingPage(IKeyboardHelper keyboardHelper)
        {
            _keyboardHelper = keyboardHelper;
            InitializeComponent();
        }

        public void OnChooseBuildingEntryTapped(object sender, EventArgs e)
        {
            // Throws if BindingContext is unset, because the cast below then yields null.
            _vm.OpenChooseBuildingPopup();
        }

        /// <summary>
        /// Re-read on every access, so it follows later BindingContext changes; any other bound
        /// type throws InvalidCastException.
        /// </summary>
        private ChooseBuildingPageViewModel _vm => (ChooseBuildingPageViewModel) BindingContext;
    }
}
