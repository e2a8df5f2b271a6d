/*
 * Chooses what the web page shows from its navigation parameters. An explicit url takes priority;
 * otherwise the AppAttribute's type selects a link, a document, HTML content or a
 * platform-specific app link. Most branches also broadcast the chosen address on MessagingCenter
 * under "UrlLink", with this view model as the sender.
 */
using Acr.UserDialogs;
using Prism.Navigation;
using BellaTo.Utils.Enums;
using Xamarin.Forms;
using BellaTo.Domain.Model.Domain;
using BellaTo.ViewModels;

namespace BellaTo.Resident.ViewModels
{
    public class WebPageViewModel : WebBasePageViewModel
    {
        AppAttribute _appAttribute;

        public WebPageViewModel(INavigationService navigationService, IUserDialogs userDialogs) :
            base(navigationService, userDialogs)
        {
        }
        public AppAttribute AppAttribute
        {
            get { return _appAttribute; }
            set { SetProperty(ref _appAttribute, value); }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without a title nothing is read, so Url and AppAttribute keep their earlier values.
            if (string.IsNullOrEmpty(parameters["title"] as string))
            {
                return;
            }

            Title = parameters["title"] as string;
            AppAttribute = parameters["appAttribute"] as AppAttribute;

            string url = parameters["url"] as string;
            // AppAttribute is read only when no url was passed, so callers that pass a url do not
            // need to supply it.
            if (string.IsNullOrEmpty(url))
            {
                switch ((AppAttributeType)AppAttribute.Type)
                {
                    case AppAttributeType.UrlLink:
                        Url = AppAttribute.Link;
                        MessagingCenter.Send(this, "UrlLink", Url);
                        break;
                    case AppAttributeType.Document:
                        // On Android a PDF is shown through the Google Docs viewer by appending
                        // its path to the viewer address, and this branch sends no UrlLink
                        // message.
                        if (AppAttribute.DocumentType == DocumentTypes.pdf && Device.RuntimePlatform == "Android")
                        {
                            Url = "https://docs.google.com/gview?embedded=true&url=" + AppAttribute.DocumentPath;
                        }
                        else
                        {
                            Url = AppAttribute.DocumentPath;
                            MessagingCenter.Send(this, "UrlLink", Url);
                        }
                        break;
                    case AppAttributeType.ContentPage:
                        IsContentHtml = true;
                        // On Android, Url holds the HTML text itself, marked by IsContentHtml, and
                        // no message is sent; other platforms load DocumentPath instead.
                        if (Device.RuntimePlatform == "Android")
                        {
                            Url = AppAttribute.ContentPageHtml.ToString();
                        }
                        else
                        {
                            Url = AppAttribute.DocumentPath;
                            MessagingCenter.Send(this, "UrlLink", Url);
                        }
                        break;
                    case AppAttributeType.AppLink:
                        Url = Device.RuntimePlatform == "Android" ? AppAttribute.AndroidLink : AppAttribute.IOSLink;
                        MessagingCenter.Send(this, "UrlLink", Url);
                        break;
                    // Any other type leaves Url unchanged and shows an alert.
                    default:
                        await _userDialogs.AlertAsync("Content not Found !!!");
                        break;
                }
            }
            else
            {
                Url = url;
                MessagingCenter.Send(this, "UrlLink", Url);
            }
        }
    }
}
