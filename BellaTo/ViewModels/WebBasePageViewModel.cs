/*
 * Base view model for a web-content page: it starts in Loading and takes the address and title
 * from the "url" and "title" navigation parameters. IsContentHtml is bindable but is not set here.
 */
using Acr.UserDialogs;
using BellaTo.Controls;
using StateManager = BellaTo.Controls.StateManager;
using Prism.Navigation;

namespace BellaTo.ViewModels
{
    public abstract class WebBasePageViewModel : ViewModelBase
    {
        private string _url;
        private bool _isContentHtml;

        public WebBasePageViewModel(INavigationService navigationService, IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
            State = StateManager.States.Loading;
        }

        public string Url { get => _url; set => SetProperty(ref _url, value); }
        public bool IsContentHtml { get => _isContentHtml; set => SetProperty(ref _isContentHtml, value); }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Both values are cast straight to string, so a non-string parameter throws
            // InvalidCastException.
            Url = (string)parameters["url"];

            Title = (string)parameters["title"];
        }
    }
}
