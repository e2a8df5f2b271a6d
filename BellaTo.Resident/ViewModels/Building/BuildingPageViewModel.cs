/*
 * Loads the building's service groups for the resident's building page and routes a tapped entry
 * to email, an external app or an in-app page. The constructor queues OnRetry, which calls Init
 * with force set to true. Init fetches the groups through IBuildingInteractor, sorts both the
 * groups and their entries by SortOrder, and publishes the result as one new collection. The view
 * passes the tapped AppAttribute to BuildingInternalServiceNavigation, which switches on its
 * integer Type. For AppLink entries, OpenRideShareAsync falls back to the web page when no app
 * handles the link. Load errors end in Error or an alert, and exceptions in the email and app-link
 * paths end in a "Content not Found" alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Exceptions;
using BellaTo.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using static BellaTo.Domain.Model.Domain.AppAttribute;

namespace BellaTo.Resident.ViewModels.Building
{
    public class BuildingPageViewModel : ViewModelBase
    {
        #region -- Private helpers --

        /// <summary>
        /// Bound list of service groups; Init replaces the whole collection on each successful load
        /// rather than editing items in place, so the view sees one property change.
        /// </summary>
        private ObservableCollection<AppAttributeServices> _appAttributeServices;
        private string _buildingName;

        #endregion -- Private helpers --

        #region -- Constructors --
        private readonly IBuildingInteractor _myBuildingInteractor;
        protected readonly INotificationsInteractor _notificationsInteractor;

        public BuildingPageViewModel(INavigationService navigationService,
                                     IUserDialogs userDialogs,
                                     IBuildingInteractor myBuildingInteractor,
                                     INotificationsInteractor notificationsInteractor) : base(navigationService, userDialogs)
        {

            _myBuildingInteractor = myBuildingInteractor;
            _notificationsInteractor = notificationsInteractor;
            Title = "Building";
            // The header starts with the app's own display name, read through Xamarin.Essentials.
            BuildingName = AppInfo.Name;
            // Loading is queued on the main thread from the constructor, so the page appears
            // before the data arrives and the constructor never waits on the network.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await OnRetry());
        }

        #endregion -- Constructors --

        #region -- Overrides --

        /// <summary>
        /// Retry and refresh both reload with force set to true, which is passed straight on to
        /// GetAppAttributes.
        /// </summary>
        protected override async Task OnRetry()
        {
            await Init(true);
        }

        #endregion -- Overrides --

        #region -- ICommand implementations --

        /// <summary>
        /// A new DelegateCommand is built on each read of this property, and it has no can-execute
        /// check, so invoking it while a load runs starts another Init.
        /// </summary>
        public ICommand RefreshCommand => new DelegateCommand(async () => await OnRetry());

        #endregion -- ICommand implementations --

        #region -- Public properties --

        public ObservableCollection<AppAttributeServices> AppAttributeServices
        {
            get => _appAttributeServices;
            set => SetProperty(ref _appAttributeServices, value);
        }

        public string BuildingName
        {
            get => _buildingName;
            set => SetProperty(ref _buildingName, value);
        }

        #endregion -- Public properties --

        #region -- Private helpers --

        /// <summary>
        /// Returns early after a successful load, so Error is set from the response only when
        /// IsSuccessful is false. A BellaToException goes to the base HandleExceptions; any other
        /// exception is shown as an alert built by GetErrorText.
        /// </summary>
        private async Task Init(bool force = false)
        {
            try
            {
                var appAttributeResponse = await _myBuildingInteractor.GetAppAttributes(force);
                if (appAttributeResponse.IsSuccessful)
                {
                    foreach (var serviceGroup in appAttributeResponse.Data)
                    {
                        // The inner AppAttributes are put in SortOrder before the list is shown.
                        serviceGroup.AppAttributes = serviceGroup.AppAttributes.OrderBy(x => x.SortOrder).ToList();
                    }

                    // Groups are ordered by their own SortOrder, for example SortOrder 3, 1, 2
                    // appears as 1, 2, 3, and each group already holds its entries sorted by the
                    // loop above.
                    AppAttributeServices = new ObservableCollection<AppAttributeServices>(appAttributeResponse.Data.OrderBy(x => x.SortOrder).ToList());
                    return;
                }

                Error = GetErrorText(appAttributeResponse.ErrorMessage);
            }
            catch (BellaToException exception) { await HandleExceptions(exception); }
            catch (Exception ex) { await _userDialogs.AlertAsync(GetErrorText(ex.Message)); }
        }

        /// <summary>
        /// Chooses the action from the integer Type of the tapped entry; a Type that matches no
        /// case gets the "Content not Found" alert. It is async void, so callers cannot await it or
        /// see when the action finishes.
        /// </summary>
        public async void BuildingInternalServiceNavigation(AppAttribute appAttribute)
        {
            switch (appAttribute.Type)
            {
                case (int)AppAttributeType.EmailLink:

                    try
                    {
                        // The mail is prefilled with the entry's Subject, one To, one Cc and one
                        // Bcc address, and an empty body. Any exception from building or opening
                        // the composer ends in the same alert, including a device where email is
                        // not supported.
                        var message = new EmailMessage
                        {
                            Subject = appAttribute.Subject,
                            Body = string.Empty,
                            To = new List<string> { appAttribute.Email },
                            Cc = new List<string> { appAttribute.CC },
                            Bcc = new List<string> { appAttribute.BCC }
                        };
                        await Email.ComposeAsync(message);
                    }
                    catch (Exception)
                    {
                        await _userDialogs.AlertAsync("Content not Found !!!");
                    }

                    break;
                // UrlLink, Document and ContentPage all open the web page with the same
                // parameters; only the Type value differs.
                case (int)AppAttributeType.UrlLink:
                    var parametersUrlLink = new NavigationParameters
                    {
                        { "appAttribute", appAttribute},
                        { "title", appAttribute.Name }
                    };
                    await NavigationFlow.NavigateToWebPage(NavigationService, parametersUrlLink);
                    break;
                // Opens an external app when one is registered for the link's scheme, otherwise
                // the in-app web page; see OpenRideShareAsync.
                case (int)AppAttributeType.AppLink:
                    await OpenRideShareAsync(appAttribute);
                    break;
                case (int)AppAttributeType.Document:
                    var parametersDocument = new NavigationParameters
                    {
                        { "appAttribute", appAttribute},
                        { "title", appAttribute.Name }
                    };
                    await NavigationFlow.NavigateToWebPage(NavigationService, parametersDocument);
                    break;
                case (int)AppAttributeType.ContentPage:
                    var parametersContentPage = new NavigationParameters
                    {
                        { "appAttribute", appAttribute},
                        { "title", appAttribute.Name}
                    };
                    await NavigationFlow.NavigateToWebPage(NavigationService, parametersContentPage);
                    break;
                // CommunityTeam and Amenities share one target page, which reloads the entry by Id
                // and branches on its Type.
                case (int)AppAttributeType.CommunityTeam:
                    var parametersCommunityTeam = new NavigationParameters
                    {
                        { "appAttribute", appAttribute},
                        { "title", appAttribute.Name }
                    };
                    await NavigationFlow.NavigateToCommunityTeamPage(NavigationService, parametersCommunityTeam);
                    break;
                case (int)AppAttributeType.Amenities:
                    var parametersAmenities = new NavigationParameters
                    {
                        { "appAttribute", appAttribute},
                        { "title", appAttribute.Name }
                    };
                    await NavigationFlow.NavigateToCommunityTeamPage(NavigationService, parametersAmenities);
                    break;
                default:
                    await _userDialogs.AlertAsync("Content not Found !!!");
                    break;
            }
        }

        /// <summary>
        /// Opens AppLink in a registered app, or else falls back to the in-app web page with the
        /// same parameters as the UrlLink case.
        /// </summary>
        public async Task OpenRideShareAsync(AppAttribute appAttribute)
        {
            try
            {
                var appUrl = appAttribute.AppLink;
                if (await Launcher.CanOpenAsync(appUrl.Substring(0, appUrl.IndexOf(":")) + "://"))
                {
                    await Launcher.OpenAsync(appUrl);
                }
                else
                {
                    var parameters = new NavigationParameters
                    {
                        { "appAttribute", appAttribute},
                        { "title", appAttribute.Name}
                    };
                    await NavigationFlow.NavigateToWebPage(NavigationService, parameters);
                }
            }
            catch (Exception)
            {
                await _userDialogs.AlertAsync("Content not Found !!!");
            }
        }
        #endregion -- Private helpers --
    }
}
