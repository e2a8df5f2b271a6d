/*
 * Boots the resident app on Prism with Unity: it maps each page to its view model under a
 * navigation key, picks the first screen from stored sign-in and notification state, and looks for
 * a pending survey to show as a popup. At start, OnInitialized forces US culture and then sends a
 * user who has both a token and a stored notification registration id straight to events. Anyone
 * else is logged out and sent to building choice or the welcome page. OnResume and popupPage both
 * rely on CheckUserIsAnyPendingSurvey, which stores any survey it finds in the static
 * Constants.survey and Constants.SurveyType, and static flags in Constants decide whether a popup
 * opens.
 */
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Domain;
using BellaTo.Resident.Utils;
using BellaTo.Resident.ViewModels;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Resident.ViewModels.Account.Payments;
using BellaTo.Resident.ViewModels.Building;
using BellaTo.Resident.ViewModels.Commercial;
using BellaTo.Resident.ViewModels.Events;
using BellaTo.Resident.ViewModels.Feed;
using BellaTo.Resident.ViewModels.Services;
using BellaTo.Resident.ViewModels.SignUp;
using BellaTo.Resident.ViewModels.SignUp.Commercial;
using BellaTo.Resident.ViewModels.SignUp.Multifamily;
using BellaTo.Resident.Views;
using BellaTo.Resident.Views.Account;
using BellaTo.Resident.Views.Account.Payments;
using BellaTo.Resident.Views.Building;
using BellaTo.Resident.Views.Commercial;
using BellaTo.Resident.Views.Events;
using BellaTo.Resident.Views.Feed;
using BellaTo.Resident.Views.Multifamily;
using BellaTo.Resident.Views.SignUp;
using BellaTo.Resident.Views.SignUp.Commercial;
using BellaTo.Resident.Views.SignUp.Multifamily;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Managers.Abstract;
using BellaTo.Utils.Services;
using BellaTo.ViewModels;
using BellaTo.ViewModels.Account;
using BellaTo.Views;
using BellaTo.Views.Account;
using BellaTo.Views.Events;
using Plugin.Connectivity;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Unity;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace BellaTo.Resident
{
    public partial class App : BaseApplication
    {
        /// <summary>
        /// Set by the constructor so other code can reach the running app without going through the
        /// container; the last App constructed replaces any earlier one.
        /// </summary>
        public static App Instance;
        /// <summary>
        /// Chains to the initializer overload with null, for hosts that have no platform
        /// registrations to pass in.
        /// </summary>
        public App() : this(null)
        {
        }

        public App(IPlatformInitializer initializer) : base(initializer)
        {
            Instance = this;
        }

        /// <summary>
        /// Runs once the container is ready; the order of steps matters because XAML resources must
        /// be loaded before any page is built, and the first navigation sets the root of the page
        /// stack.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the resources declared in App.xaml; it has to come before any navigation so
            // that pages can look those resources up.
            InitializeComponent();
            // Android-specific setting that resizes the window when the soft keyboard opens, so
            // focused inputs stay visible; platform-specific values like this are only read on
            // Android.
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            // Culture is fixed before the first page loads, so dates and numbers format as en-US
            // whatever the device locale is.
            SetUSACultureByDefault();
            // A cold start clears the notification flag, so a value from an earlier run cannot
            // block the survey check in OnResume.
            Constants.IsComeFromNotification = false;
            var tokenExists = this.Container.Resolve<IAuthInteractor>().TokenExists;
            // Both values are needed to skip sign-in: for example, a stored token with an empty
            // registration id still takes the logout path below.
            var isRegistartion = !string.IsNullOrEmpty(Settings.NotificationRegistrationId);

            if (tokenExists && isRegistartion)
            {
                await NavigationFlow.NavigateToEventsPage(NavigationService);
            }
            else
            {
                // Clears any partial session before the entry screens are shown; it is called with
                // false here and with true in OnLogout, and the meaning of that flag lies in the
                // interactor.
                await this.Container.Resolve<IAuthInteractor>().Logout(false);
                // The multi-building app with no building stored must pick one before anything else;
                // in every other case the welcome page follows.
                if (BellaTo.Utils.Config.AppType == AppTypeEnum.Multi && string.IsNullOrEmpty(Settings.BuildingId))
                    await NavigationFlow.NavigateToChooseBuildingPage(NavigationService, null);
                else
                   await NavigationFlow.NavigateToWelcomePage(NavigationService);
            }


            
            // The version check runs only after the first navigation has finished, so an update
            // prompt appears over the first page rather than in place of it.
            await Container.Resolve<IUpdateManager>().CheckVersion();
        }

    /// <summary>
    /// Looks for a pending survey on the main thread and opens it with IsComeFromEvent set to
    /// false; the notification flag is cleared only when a survey is found.
    /// </summary>
    public void popupPage()
        {
            Device.BeginInvokeOnMainThread(async () => {
                Domain.Model.Domain.Survey survey = await CheckUserIsAnyPendingSurvey();

                if (survey != null)
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("Survey", survey);
                    parameters.Add("IsComeFromEvent", false);
                    await NavigationService.NavigateAsync("SurveyPopupPage", parameters);
                    Constants.IsComeFromNotification = false;
                }

            });

        }


        /// <summary>
        /// Sets the process-wide default culture and UI culture, which threads use when they have
        /// not set a culture of their own.
        /// </summary>
        private void SetUSACultureByDefault()
        {
            var culture = new CultureInfo("en-US");
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        /// <summary>
        /// Ends the session first and then navigates to login by an absolute route, which replaces
        /// the whole page stack so Back cannot return to signed-in pages.
        /// </summary>
        protected override async Task OnLogout()
        {
            await this.Container.Resolve<IAuthInteractor>().Logout(true);

            await NavigationFlow.NavigateToLoginPageAbsolute(NavigationService);
        }

        /// <summary>
        /// Navigation keys come from nameof of the view model, so NavigationFlow and any
        /// NavigateAsync caller must use those exact strings; registrations without a name are
        /// keyed by the page type name, such as "SurveyPopupPage", which is the string used in
        /// surveyPopUp and popupPage.
        /// </summary>
        protected override void RegisterPages(IContainerRegistry containerRegistry)
        {

			containerRegistry.RegisterPopupDialogService();
            containerRegistry.RegisterPopupNavigationService();
            containerRegistry.Register(typeof(IAnalyticsService), typeof(AnalyticsService));

            containerRegistry.RegisterForNavigation<NavigationPage>(NavigationFlow.Navigation);

            //Sign Up/In
            containerRegistry.RegisterForNavigation<EmailConfirmationPage, EmailConfirmationPageViewModel>(
                nameof(EmailConfirmationPageViewModel));
            containerRegistry.RegisterForNavigation<WelcomePage, WelcomePageViewModel>(nameof(WelcomePageViewModel));
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>(nameof(LoginPageViewModel));

            containerRegistry.RegisterForNavigation<BellaTo.Views.ResetPasswordPage, Resident.ViewModels.ResetPasswordPageViewModel>(
                nameof(Resident.ViewModels.ResetPasswordPageViewModel));
            containerRegistry.RegisterForNavigation<BellaTo.Resident.Views.SignUp.Commercial.StepOnePage, StepOnePageViewModel>(
            nameof(StepOnePageViewModel));
            // Both StepTwo view models have the same class name, and nameof would give both the
            // same key, so each one gets its own literal key instead.
            containerRegistry.RegisterForNavigation<Views.SignUp.Multifamily.StepTwoPage, ViewModels.SignUp.Multifamily.StepTwoPageViewModel>(
                "MultifamilyStepTwoPageViewModel");
            containerRegistry.RegisterForNavigation<Views.SignUp.Commercial.StepTwoPage, ViewModels.SignUp.Commercial.StepTwoPageViewModel>(
                "CommertialStepTwoPageViewModel");
            // Config.BuildingType decides which profile page sits behind the ProfilePageViewModel
            // key. nameof also gives "EditProfilePageViewModel" for both edit view models, so
            // callers use one key and the building type picks the page.
            if (BellaTo.Utils.Config.BuildingType == BuildingTypeEnum.Commercial)
            {
                containerRegistry.RegisterForNavigation<Views.Commercial.ProfilePage, ProfilePageViewModel>(
                    nameof(ProfilePageViewModel));
                containerRegistry.RegisterForNavigation<BellaTo.Views.Account.EditProfilePage, Resident.ViewModels.Commercial.EditProfilePageViewModel>(
                    nameof(Resident.ViewModels.Commercial.EditProfilePageViewModel));
            }
            else
            {
                containerRegistry.RegisterForNavigation<Views.Multifamily.ProfilePage, ProfilePageViewModel>(
                    nameof(ProfilePageViewModel));
                containerRegistry.RegisterForNavigation<Views.Commercial.EditProfilePage, Resident.ViewModels.Multifamily.EditProfilePageViewModel>(
                    nameof(Resident.ViewModels.Multifamily.EditProfilePageViewModel));
            }

            containerRegistry.RegisterForNavigation<BellaTo.Views.Account.ChangePasswordPage, Resident.ViewModels.Account.ChangePasswordViewModel>(
                nameof(Resident.ViewModels.Account.ChangePasswordViewModel));

            containerRegistry.RegisterForNavigation<MainTabbedPage, MainTabbedPageViewModel>(
                nameof(MainTabbedPageViewModel));

            containerRegistry.RegisterForNavigation<EventsPage, EventsPageViewModel>(nameof(EventsPageViewModel));
            containerRegistry.RegisterForNavigation<SocialFeedPage, Resident.ViewModels.Feed.SocialFeedPageViewModel>(
                nameof(Resident.ViewModels.Feed.SocialFeedPageViewModel));
            containerRegistry.RegisterForNavigation<BuildingPage, Resident.ViewModels.Building.BuildingPageViewModel>(
                nameof(Resident.ViewModels.Building.BuildingPageViewModel));
            containerRegistry.RegisterForNavigation<MyBuildingPage, MyBuildingPageViewModel>(
                nameof(MyBuildingPageViewModel));
            containerRegistry.RegisterForNavigation<ConciergePage, ConciergePageViewModel>(
                nameof(ConciergePageViewModel));
            containerRegistry.RegisterForNavigation<AccountPage, AccountPageViewModel>(
                nameof(AccountPageViewModel));
            containerRegistry.RegisterForNavigation<EventDetailsPage, EventDetailsPageViewModel>(
                nameof(EventDetailsPageViewModel));
            containerRegistry.RegisterForNavigation<EventAttendeesPage, EventAttendeesPageViewModel>(
                nameof(EventAttendeesPageViewModel));
            // Shown as a popup; its XAML wires EventFilterViewModel by name.
            containerRegistry.RegisterForNavigation<EventFilterView>();
            containerRegistry.RegisterForNavigation<CommunityTeamPage, CommunityTeamPageViewModel>(
                nameof(CommunityTeamPageViewModel));
            containerRegistry.RegisterForNavigation<WebPage, WebPageViewModel>(
              nameof(WebPageViewModel));
            containerRegistry.RegisterForNavigation<EditCreditCardPage, EditCreditCardPageViewModel>(
                nameof(EditCreditCardPageViewModel));
            containerRegistry.RegisterForNavigation<PaymentsPage, PaymentsPageViewModel>(
                nameof(PaymentsPageViewModel));
            containerRegistry.RegisterForNavigation<ReserveMoneyPage, ReserveMoneyPageViewModel>(
                nameof(ReserveMoneyPageViewModel));
            containerRegistry.RegisterForNavigation<FeedbackPage, FeedbackPageViewModel>(
                nameof(FeedbackPageViewModel));
            containerRegistry.RegisterForNavigation<Views.Feed.CommentsPage, CommentsPageViewModel>(
                nameof(CommentsPageViewModel));
            containerRegistry.RegisterForNavigation<LikesPage, Resident.ViewModels.Feed.LikesPageViewModel>(
              nameof(Resident.ViewModels.Feed.LikesPageViewModel));
            containerRegistry.RegisterForNavigation<ReportPage, Resident.ViewModels.Feed.ReportPageViewModel>(
             nameof(Resident.ViewModels.Feed.ReportPageViewModel)); 
            containerRegistry.RegisterForNavigation<UploadPostPage, Resident.ViewModels.Feed.UploadPostPageViewModel>(
             nameof(Resident.ViewModels.Feed.UploadPostPageViewModel));
            
            containerRegistry.RegisterForNavigation<NotificationsSettingsPage, NotificationsSettingsPageViewModel>(
                nameof(NotificationsSettingsPageViewModel));
            containerRegistry.RegisterForNavigation<AddGuestPage, AddGuestPageViewModel>(
                nameof(AddGuestPageViewModel));
            containerRegistry.RegisterForNavigation<AboutPage, BellaTo.ViewModels.Account.AboutPageViewModel>(
                nameof(BellaTo.ViewModels.Account.AboutPageViewModel));

            // choose building
            containerRegistry.RegisterForNavigation<ChooseBuildingPage, ChooseBuildingPageViewModel>(
                nameof(ChooseBuildingPageViewModel));
            // Registered without a name, so its key is "ChooseBuildingPopupPage".
            containerRegistry.RegisterForNavigation<ChooseBuildingPopupPage, ChooseBuildingPopupPageViewModel>();

            //Debug
            containerRegistry.RegisterForNavigation<LogPage, LogPageViewModel>(nameof(LogPageViewModel));

            // survey
            containerRegistry.RegisterForNavigation<SurveyPopupPage, SurveyPopupPageViewModel>();

        }

        /// <summary>
        /// The update popup appears only when an update is flagged and the device is online. The
        /// survey check runs only for a signed-in user who did not arrive from a notification and
        /// who has no survey cached yet. Once CheckUserIsAnyPendingSurvey caches a survey in
        /// Constants.survey, later resumes skip the check until something clears that value.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            if (Settings.IsNeedUpdate && CrossConnectivity.Current.IsConnected)
            {
                Container.Resolve<IUpdateManager>().ShowPopup();
            }
            var authInteractor = this.Container.Resolve<IAuthInteractor>();

            if (authInteractor.TokenExists && Constants.IsComeFromNotification == false && Constants.survey==null)
            {
                // The lookup is posted to the main thread without awaiting it, so OnResume returns
                // before the survey request finishes.
                Device.BeginInvokeOnMainThread(  async() =>
                {
                    Domain.Model.Domain.Survey survey = await CheckUserIsAnyPendingSurvey();

                    if (survey != null)
                    {
                        surveyPopUp(survey);
                      
                    }
                });
            }
        }
        /// <summary>
        /// Checks service surveys first and satisfaction surveys only when the first call fails or
        /// returns an empty Id. For example, if the service call is unsuccessful and the
        /// satisfaction call returns a survey with a non-empty Id, that survey is cached with the
        /// satisfaction type. If both fail, the method returns null and leaves Constants.survey
        /// unchanged.
        /// </summary>
        public async Task<Survey> CheckUserIsAnyPendingSurvey()
        {
            // Gets the container through Prism's current application instead of this.Container, so
            // the lookup does not depend on which App instance the method is called on.
            IContainerProvider container = (Prism.PrismApplicationBase.Current as PrismApplication).Container;
            ISurveyInteractor surveyInteractor = container.Resolve<ISurveyInteractor>();
            var responseSurvey = await surveyInteractor.IsAnyPendingSurveysAsync(Settings.BuildingId, Settings.UserId, SurveyType.ServiceSurvey);
            if (responseSurvey.IsSuccessful && !string.IsNullOrEmpty(responseSurvey.Data.Id))
            {
                Constants.survey = responseSurvey.Data;
                // The survey type is kept as an int in Constants alongside the cached survey, so
                // later code can tell which of the two checks found it.
                Constants.SurveyType = (int)SurveyType.ServiceSurvey;
                return responseSurvey.Data;
            }
            else
            {
                var responseSurveyAcc = await surveyInteractor.IsAnyPendingSurveysAsync(Settings.BuildingId, Settings.UserId, SurveyType.SatisfactionSurvey);
                if (responseSurveyAcc.IsSuccessful && !string.IsNullOrEmpty(responseSurveyAcc.Data.Id))
                {
                    Constants.survey = responseSurveyAcc.Data;
                    Constants.SurveyType = (int)SurveyType.SatisfactionSurvey;
                    return responseSurveyAcc.Data;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Navigation is queued on the main thread and not awaited, so the flag reset below runs
        /// before the popup opens.
        /// </summary>
        public void surveyPopUp(Survey survey)        
        {
            // Opens only when the notification flag is false and passes IsComeFromEvent as true,
            // unlike popupPage, which passes false.
            if (Constants.IsComeFromNotification == false)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("Survey", survey);
                parameters.Add("IsComeFromEvent", true);
                Device.BeginInvokeOnMainThread(async () => {
                    await NavigationService.NavigateAsync("SurveyPopupPage", parameters);
                });
                
                Constants.IsComeFromNotification = false;
            }
        }
    }
}
