/*
 * Build-time settings held as internal string constants: API version, building id, keys, building
 * and app type, environment, feed switch and app color.
 */
namespace  BellaTo.Helpers
{
    internal static class Secrets
    {

        internal const string ApiVersion = "v3";

        internal const string BuildingId = "Secret_BuildingId";

        internal const string AppCenterKey = "YOUR_APPCENTER_KEY";

        internal const string BuildingType = "MultifamilyMultifamily";

        internal const string Environment = "prod";

        /// <summary>
        /// Spelled like the Single member of AppTypeEnum.
        /// </summary>
        internal const string AppType = "Single";

        internal const string StripeApiPublicKey = "YOUR_STRIPE_PUBLIC_KEY";

        /// <summary>
        /// Spelled like the Enable member of FeedEnableEnum.
        /// </summary>
        internal const string IsFeedEnable = "Enable";

        internal const string AppColor = "#ff1c5a7c";
    }
}
