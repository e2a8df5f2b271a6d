using System;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Utils
{
    public class Config
    {
        public static string StripeApiPublicKey => "YOUR_STRIPE_PUBLISHABLE_KEY";

        public static string BuildingId => "Secret_BuildingId";

        public static BuildingTypeEnum BuildingType => (BuildingTypeEnum)Enum.Parse(typeof(BuildingTypeEnum),
#if BETA
            "Commercial"
#else
            "Multifamily"
#endif
            );
        
        public static string AppColorHex =>
#if BETA
            "#ff118148";
#else
        "#ff1c5a7c";
#endif

		public static Color AppColor => Color.FromHex(AppColorHex);

        public static string ForgotPasswordUrl =>
#if DEBUG
            "https://portal-demo.service.example/forgotpassword";
#else
            "https://portal-prod.service.example/forgotpassword";
#endif
        
        /// <summary>
        /// The BELLATO_SERVER setting (for example http://127.0.0.1:5080): where set, the app's
        /// server, Google Places and Stripe are reached there instead of at the coded addresses.
        /// </summary>
        public static string Server => System.Environment.GetEnvironmentVariable("BELLATO_SERVER") is string server && server.Length > 0 ? server.TrimEnd('/') : null;

        public static string StripeApiBase => Server;

        public static string RestApi => Server != null ? Server + "/api/v3" :
            !Environment.Contains("demo")
                ? "https://api-prod.service.example/api/v3"
                : "https://api-demo.service.example/api/v3";

        public static string SignalRHost => Server != null ? Server + "/realtime?" :
            !Environment.Contains("demo")
                ? "https://api-prod.service.example/realtime?"
                : "https://api-demo.service.example/realtime?";

        public static string AppCenterKey =>
#if DEBUG
            "YOUR_APPCENTER_DEBUG_KEY";
#else
            "YOUR_APPCENTER_KEY";
#endif

        public static string Environment =>
#if DEBUG
            "demo";
#else
            "prod";
#endif

        public static AppTypeEnum AppType => (AppTypeEnum)Enum.Parse(typeof(AppTypeEnum),
#if SINGLE_BUILDING
            "Single"
#else
            "Multi"
#endif
            );
        
        public static FeedEnableEnum IsFeedEnable => (FeedEnableEnum)Enum.Parse(typeof(FeedEnableEnum),
#if FEED_ENABLE
            "Enable"
#else
            "Disable"
#endif
        );
    }
}
