/*
 * A Xamarin.Forms page shown without a navigation back button, whose button handler dismisses the
 * on-screen keyboard through a keyboard helper passed in at construction.
 */
using System;
using BellaTo.Utils.Helpers.Abstract;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Views.Events
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddGuestPage : ContentPage
    {
        private readonly IKeyboardHelper _keyboardHelper;
        public AddGuestPage(IKeyboardHelper keyboardHelper)
        {
            InitializeComponent();

            _keyboardHelper = keyboardHelper;

            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// Only hides the keyboard; it neither saves input nor navigates.
        /// </summary>
        private void SecondButtonClicked(object sender, System.EventArgs e)
        {
            _keyboardHelper.HideKeyboard();
        }
    }
}
