/*
 * Prism navigation extensions that let a caller await a value from the page it opens. A
 * TaskCompletionSource is placed in the navigation parameters under a private key. The opened page
 * fetches it with GetResultHandler and sets the result, which resumes the caller. GetParam reads
 * an optional start value passed the same way.
 */
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace BellaTo.Utils
{
	public static class NavigationFlowBase
	{

        //Navigate Back Methods
        public static Task Back(this INavigationService navigationService, NavigationParameters param = null, bool useModalNavigation = false)
        {
            var isPlatformIOS = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                isPlatformIOS = true;
            }

            // The fourth argument of GoBackAsync is Prism's animated flag, so only iOS animates
            // going back.
            return navigationService.GoBackAsync(param, useModalNavigation, isPlatformIOS);
        }

        public static Task NavigateToAboutPage(this INavigationService navigationService,
                                              NavigationParameters param = null)
        {
            // Completes only when the page named AboutPageViewModel sets a result on the handler
            // it receives.
            return NavigateForResultAsync(navigationService, "AboutPageViewModel", param);
        }

        //Navigate For Result Methods
        public static Task NavigateForResultAsync(this INavigationService navService, string name,
                                                  NavigationParameters param = null,
                                                  bool isModalNavigation = false)
        {
            // This overload uses object as TResult, so the opened page must call
            // GetResultHandler<object>, or the cast there fails.
            return navService.NavigateForResultAsync<object>(name, param, isModalNavigation);
        }

        public static async Task<TResult> NavigateForResultAsync<TResult>(this INavigationService navService,
                                                                          string name,
                                                                          NavigationParameters param = null,
                                                                          bool isModalNavigation = false)
        {
            var tcs = new TaskCompletionSource<TResult>();

            if (param == null)
            {
                param = new NavigationParameters();
            }

            // This changes the caller's own parameters object by adding the handler to it.
            param.Add(KeyResultHandler, tcs);

            var isPlatformIOS = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                isPlatformIOS = true;
            }

            await navService.NavigateAsync(name, param, isModalNavigation, isPlatformIOS);
            // The first await covers only the navigation. This one waits until the target
            // completes tcs, which can be much later, and it never ends if the target never does.
            return await tcs.Task;
        }

        public static async Task<TResult> NavigateForResultWithParamAsync<TResult, TParam>(this INavigationService navService,
                                                                                  string name, TParam param,
                                                                                  bool isModalNavigation = false, bool animated = false)
        {
            var tcs = new TaskCompletionSource<TResult>();

            var parameters = new NavigationParameters();
            parameters.Add(KeyResultHandler, tcs);
            parameters.Add(KeyInitializer, param);

            // Here animation follows the animated argument, which is off by default, not the
            // platform.
            await navService.NavigateAsync(name, parameters, isModalNavigation, animated);
            return await tcs.Task;
        }

        public static string KeyInitializer { get; } = "KeyInitializer";
        static string KeyResultHandler { get; } = "KeyResultHandler";

        public static object GetParam(this NavigationParameters nav)
        {
            // Returns null for a null collection or when no start value was passed.
            if (nav?.ContainsKey(KeyInitializer) == true)
            {
                return nav[KeyInitializer];
            }
            return null;
        }

        public static TaskCompletionSource<TResult> GetResultHandler<TResult>(this NavigationParameters nav)
        {
            if (nav?.ContainsKey(KeyResultHandler) == true)
            {
                // The cast throws InvalidCastException if TResult differs from the type the caller
                // awaits, for example string against object.
                return (TaskCompletionSource<TResult>)nav[KeyResultHandler];
            }
            return null;
        }
    }
}
