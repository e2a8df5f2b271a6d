/*
 * Shows either a web address or HTML content in a web view, for a page whose binding context is a
 * WebPageViewModel. The view model is cached when the page first appears. While the page is
 * visible it listens for "UrlLink" messages from that view model. Its state is set to Normal on
 * appearing and after each navigation.
 */
using System;
using BellaTo.Resident.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Resident.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebPage : ContentPage
    {

        /// <summary>
        /// Read from BindingContext only on first appearance, so a binding context set later is not
        /// picked up.
        /// </summary>
        WebPageViewModel _vm;
        public WebPage()
        {
            InitializeComponent();
            webView.Navigated += OnNavigated;
            NavigationPage.SetHasBackButton(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_vm == null)
            {
                _vm = BindingContext as WebPageViewModel;
            }
            MessagingCenter.Subscribe<WebPageViewModel, string>(this, "UrlLink", (s, url) =>
            {
                // The message's url only chooses the branch; the loaded address is taken from
                // _vm.Url.
                if (!string.IsNullOrEmpty(url) && !_vm.IsContentHtml)
                {
                    webView.Source = _vm.Url;
                }
                else
                {
                    var htmlSource = new HtmlWebViewSource();
                    // The style rule stretches every image to the view's width.
                    htmlSource.Html = @"<!DOCTYPE html><html><head><style>img { width:100%; }</style></head><body>" + _vm.AppAttribute.ContentPageHtml + "</body></html>";
                    webView.Source = htmlSource;
                }
            });
            _vm.State = BellaTo.Controls.StateManager.States.Normal;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Matches the Subscribe in OnAppearing, so each appearance keeps a single active
            // handler.
            MessagingCenter.Unsubscribe<BellaTo.Resident.ViewModels.WebPageViewModel, string>(this, "UrlLink");
        }

        /// <summary>
        /// Runs after every completed load, whether of a URL or of HTML.
        /// </summary>
        private void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            ((WebPageViewModel)BindingContext).State = BellaTo.Controls.StateManager.States.Normal;
        }
    }
}
