/*
 * Popup page whose three tap handlers each send one filter option, cast to int, to the view
 * model's SelectedOptionCommand. The view model is taken from the page's binding context once, in
 * the constructor.
 */
using BellaTo.Resident.ViewModels.Events;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FilterOptions = BellaTo.Utils.Enums.EventFilterType;

namespace BellaTo.Resident.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventFilterView : Rg.Plugins.Popup.Pages.PopupPage
    {
        EventFilterViewModel _vm;
        public EventFilterView()
        {
            InitializeComponent();
            // Runs after InitializeComponent; the as cast gives null for any binding context that
            // is not an EventFilterViewModel.
            _vm = this.BindingContext as EventFilterViewModel;
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // The command receives the enum's integer value rather than the enum itself.
            _vm.SelectedOptionCommand.Execute((int)FilterOptions.All);
        }

        void TapGestureRecognizer_Tapped_1(System.Object sender, System.EventArgs e)
        {
            // Same command, carrying the Available option.
            _vm.SelectedOptionCommand.Execute((int)FilterOptions.Available);

        }

        void TapGestureRecognizer_Tapped_2(System.Object sender, System.EventArgs e)
        {
            // Same command, carrying the Full option.
            _vm.SelectedOptionCommand.Execute((int)FilterOptions.Full);

        }
    }
}
