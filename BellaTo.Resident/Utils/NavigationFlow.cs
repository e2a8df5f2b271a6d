/*
 * Exposes each resident screen as an extension on Prism's INavigationService, so view models open
 * screens with one call such as NavigationFlow.NavigateToEditCreditCardPage(NavigationService,
 * parameters). The tab helpers send the main tabbed page an absolute URI with a selectedTab query,
 * and some first log an analytics event through a service resolved from the running app's Prism
 * container. The welcome, login and email-confirmation helpers build absolute URIs that put the
 * page inside the Nav navigation page, and most other helpers hand a page key to
 * NavigationFlowBase. Page keys come from nameof or string literals, so each must equal a name
 * registered with the container. The helpers that call NavigateAsync themselves read the platform
 * on every call to decide animation.
 */
using System;
using System.Threading.Tasks;
using BellaTo.Resident.ViewModels.Account;
using BellaTo.Resident.ViewModels.Account.Payments;
using BellaTo.Resident.ViewModels;
using BellaTo.Resident.ViewModels.Building;
using BellaTo.Resident.ViewModels.Events;
using BellaTo.Resident.ViewModels.Feed;
using BellaTo.Resident.ViewModels.Multifamily;
using BellaTo.Resident.ViewModels.Services;
using BellaTo.Resident.ViewModels.SignUp;
using BellaTo.Resident.Views.Building;
using BellaTo.ViewModels;
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using BellaTo.Utils.Services;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Unity;
using Xamarin.Forms;

namespace BellaTo.Resident.Utils
{
    /// <summary>
    /// Central navigation helpers. Tab routes are absolute and rebuild the stack; the rest push
    /// onto the current stack through NavigationFlowBase.
    /// </summary>
    public static class NavigationFlow
    {
        /// <summary>
        /// Base of the tab URIs; each tab helper appends a path starting with
        /// "/MainTabbedPageViewModel" and a selectedTab query to it.
        /// </summary>
        public static string Root => "http://bellato/";
        /// <summary>
        /// Base for the helpers that build absolute page URIs; it ends in "/", so the page name or
        /// Nav segment follows it directly.
        /// </summary>
        public static string UriBuilder => "http://bellato.com/";

        /// <summary>
        /// Name of the navigation page segment put in front of page names by WithNav and
        /// WithNavAndAbsoluteUri.
        /// </summary>
        public static string Navigation => "Nav";

        /// <summary>
        /// Gives a relative path, not a Uri: "LoginPageViewModel" becomes "Nav/LoginPageViewModel",
        /// so the stack is not rebuilt the way the absolute helpers below rebuild it.
        /// </summary>
        public static string WithNav(this string pageName)
        {
            return $"{Navigation}/{pageName}";
        }

        public static Uri ToAbsoluteUri(this string pageName)
        {
            return new Uri(UriBuilder + pageName, UriKind.Absolute);
        }

        public static Uri WithNavAndAbsoluteUri(this string pageName)
        {
            return new Uri(UriBuilder + Navigation + "/" + pageName, UriKind.Absolute);
        }

        /// <summary>
        /// Needs Application.Current to be a PrismApplication; otherwise this throws
        /// NullReferenceException when first used.
        /// </summary>
        static IContainerProvider AppConteiner => ((Application.Current as PrismApplication)).Container;

        /// <summary>
        /// Resolved from the container on every access rather than kept in a field, so each tab
        /// navigation that logs does a fresh resolve and needs the app's container ready by then.
        /// </summary>
        static IAnalyticsService AnalyticsService => AppConteiner.Resolve<IAnalyticsService>();

        /// <summary>
        /// Unlike the other tab helpers this takes no parameters, so the events tab always opens
        /// without passed data.
        /// </summary>
        public static Task NavigateToEventsPage(this INavigationService navigationService)
        {
            // Only the Events, Feed and MyBuilding tabs send an analytics event; the timestamp
            // uses local time and the current culture.
            AnalyticsService.LogEvent(Constants.NavigatedToEventsTab, Settings.UserId, DateTime.Now.ToString());

            // Transitions animate on iOS and not on other platforms.
            var animate = Device.RuntimePlatform == Device.iOS;

            // selectedTab must match a tab name registered in MainTabbedPage, here the view model
            // name from nameof.
            return navigationService.NavigateAsync(new Uri(Root + $"/{nameof(MainTabbedPageViewModel)}?selectedTab={nameof(EventsPageViewModel)}", UriKind.Absolute)
                ,animated: animate);
        }

        /// <summary>
        /// param is forwarded unchanged with the tab URI; it defaults to null when the caller has
        /// nothing to pass.
        /// </summary>
        public static Task NavigateToFeedPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            AnalyticsService.LogEvent(Constants.NavigatedToFeedTab, Settings.UserId, DateTime.Now.ToString());

            var animate = Device.RuntimePlatform == Device.iOS;

            return navigationService.NavigateAsync(new Uri(Root + $"/{nameof(MainTabbedPageViewModel)}?selectedTab={nameof(SocialFeedPageViewModel)}", UriKind.Absolute), param
                , animated: animate);
        }

        public static Task NavigateToMyBuildingPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            AnalyticsService.LogEvent(Constants.NavigatedToMyBuildingTab, Settings.UserId, DateTime.Now.ToString());

            var animate = Device.RuntimePlatform == Device.iOS;

            return navigationService.NavigateAsync(new Uri(Root + $"/{nameof(MainTabbedPageViewModel)}?selectedTab={nameof(MyBuildingPageViewModel)}", UriKind.Absolute), param
                , animated: animate);
        }

        /// <summary>
        /// The selectedTab value is the ConciergePageViewModel name, so it must match how that view
        /// model is registered as a tab.
        /// </summary>
        public static Task NavigateToServicesPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            var animate = Device.RuntimePlatform == Device.iOS;

            return navigationService.NavigateAsync(new Uri(Root + $"/{nameof(MainTabbedPageViewModel)}?selectedTab={nameof(ConciergePageViewModel)}", UriKind.Absolute), param
                , animated: animate);
        }

        public static Task NavigateToAccountPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            var animate = Device.RuntimePlatform == Device.iOS;

            return navigationService.NavigateAsync(new Uri(Root + $"/{nameof(MainTabbedPageViewModel)}?selectedTab={nameof(AccountPageViewModel)}", UriKind.Absolute), param
                , animated: animate);
        }

        /// <summary>
        /// Welcome becomes the root page inside Nav and the pages of the previous stack are
        /// dropped.
        /// </summary>
        public static Task NavigateToWelcomePage(this INavigationService navigationService)
        {
            var animate = Device.RuntimePlatform == Device.iOS;

            return navigationService.NavigateAsync(nameof(WelcomePageViewModel).WithNavAndAbsoluteUri(), 
                animated: animate);
        }

        /// <summary>
        /// Absolute route with Welcome under Login, so going back from Login reaches Welcome and
        /// not the previous session's pages.
        /// </summary>
        public static Task NavigateToLoginPageAbsolute(this INavigationService navigationService)
        {
            var animate = Device.RuntimePlatform == Device.iOS;

            var path = $"{nameof(WelcomePageViewModel)}/{nameof(LoginPageViewModel)}";

            // The path holds "/", so WithNavAndAbsoluteUri adds both pages after the navigation
            // page.
            return navigationService.NavigateAsync(path.WithNavAndAbsoluteUri(), animated: animate);
        }

        /// <summary>
        /// Relative push onto the current stack, unlike NavigateToLoginPageAbsolute, which replaces
        /// it.
        /// </summary>
        public static Task NavigateToLoginPage(this INavigationService navigationService)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(LoginPageViewModel));
        }

        public static Task NavigateToSignUpPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            // Sign-up opens at StepOnePageViewModel; the next step has its own helper,
            // NavigateToSignUpStepTwoPage, which picks its page by building type.
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(StepOnePageViewModel), param);
        }

        /// <summary>
        /// param is required here, and the absolute Nav URI means the confirmation page replaces
        /// the stack, so the pages before it cannot be reached by going back.
        /// </summary>
        public static Task NavigateToEmailConfirmationPage(this INavigationService navigationService, NavigationParameters param)
        {
            var animate = Device.RuntimePlatform == Device.iOS;

            return navigationService.NavigateAsync(nameof(EmailConfirmationPageViewModel).WithNavAndAbsoluteUri(), param, animated: animate);
        }

        /// <summary>
        /// Uses nameof(CommunityTeamPage), the page type, while the overload below uses the view
        /// model name; the two register differently.
        /// </summary>
        public static Task NavigateToCommunityTeamPage(this INavigationService navigationService)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(CommunityTeamPage));
        }

        public static Task NavigateToProfilePage(this INavigationService navigationService, NavigationParameters param)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(ProfilePageViewModel), param);
        }

        public static Task NavigateToWebPage(this INavigationService navigationService, NavigationParameters param)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(WebPageViewModel), param);
        }

        /// <summary>
        /// With no argument, calls resolve to the parameterless overload above, not this one.
        /// </summary>
        public static Task NavigateToCommunityTeamPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(CommunityTeamPageViewModel), param);
        }

        public static Task NavigateToEventAttendeesPage(this INavigationService navigationService, NavigationParameters param)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(EventAttendeesPageViewModel), param);
        }

        public static Task NavigateToEventDetailsPage(this INavigationService navigationService, NavigationParameters param)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(EventDetailsPageViewModel), param);
        }

        public static Task NavigateToEditProfilePage(this INavigationService navigationService, NavigationParameters param)
        {
            // Both branches go to the same page, so the building type has no effect on where this
            // navigates.
            if (Config.BuildingType == BuildingTypeEnum.Commercial)
            {
                return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(EditProfilePageViewModel), param);
            }
            else
            {
                return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(EditProfilePageViewModel), param);
            }
        }

        public static Task NavigateToSignUpStepTwoPage(this INavigationService navigationService)
        {
            // Commercial buildings get the commercial step two; every other building type gets
            // the multifamily step two.
            if (Config.BuildingType == BuildingTypeEnum.Commercial)
            {
                // String keys are not checked by the compiler, so each must equal the name
                // registered for its page exactly, spelling included.
                return NavigationFlowBase.NavigateForResultAsync(navigationService, "CommertialStepTwoPageViewModel");
            }
            else
            {
                return NavigationFlowBase.NavigateForResultAsync(navigationService, "MultifamilyStepTwoPageViewModel");
            }
        }

        public static Task NavigateToChangePasswordPage(this INavigationService navigationService)
        {
            // nameof on a qualified name yields only the last identifier, so the key is
            // "ChangePasswordViewModel", without the Page that most other keys here carry.
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(ViewModels.Account.ChangePasswordViewModel));
        }

        /// <summary>
        /// param must carry the bool "isAddCreditCard" that EditCreditCardPageViewModel casts on
        /// arrival; PaymentsPageViewModel sends true to add a card and false to change it.
        /// </summary>
        public static Task NavigateToEditCreditCardPage(this INavigationService navigationService, NavigationParameters param)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(EditCreditCardPageViewModel), param);
        }

        public static Task NavigateToPaymentsPage(this INavigationService navigationService)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(PaymentsPageViewModel));
        }

        public static Task NavigateToReserveMoneyPage(this INavigationService navigationService)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(ReserveMoneyPageViewModel));
        }

        public static Task NavigateToFeedbackPage(this INavigationService navigationService)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(FeedbackPageViewModel));
        }

        /// <summary>
        /// Like the helpers after it, param defaults to null, so callers can open the page without
        /// passing data.
        /// </summary>
        public static Task NavigateToLikesPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(LikesPageViewModel), param);
        }

        public static Task NavigateToCommentsPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(CommentsPageViewModel), param);
        }

        public static Task NavigateToReportPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(ReportPageViewModel), param);
        }

        public static Task NavigateToUploadPostPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(UploadPostPageViewModel), param);
        }

        public static Task NavigateToNotificationsPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             // The key is the notifications settings view model, so this opens the settings screen
             // for notifications.
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(NotificationsSettingsPageViewModel), param);
        }

        public static Task NavigateToAddGuestPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(AddGuestPageViewModel), param);
        }

        public static Task NavigateToResetPasswordPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(ResetPasswordPageViewModel), param);
        }

        public static Task NavigateToLogPage(this INavigationService navigationService, NavigationParameters param = null)
        {
             return NavigationFlowBase.NavigateForResultAsync(navigationService, nameof(LogPageViewModel), param);
        }

        /// <summary>
        /// Unlike every other helper this calls NavigateAsync directly with a relative name and no
        /// animated argument, so it bypasses NavigationFlowBase and does not follow the iOS-only
        /// animation choice.
        /// </summary>
        public static Task NavigateToChooseBuildingPage(this INavigationService navigationService, NavigationParameters param = null)
        {
            return navigationService.NavigateAsync(nameof(ChooseBuildingPageViewModel), param);
        }
    }
}
