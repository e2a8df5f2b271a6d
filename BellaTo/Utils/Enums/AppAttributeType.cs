/*
 * Kinds of app attribute, from links and documents to content pages. EmailLink is 0.
 */
namespace BellaTo.Utils.Enums
{
    public enum AppAttributeType
    {
        EmailLink,
        UrlLink,
        AppLink,
        Document,
        ContentPage,
        CommunityTeam,
        Amenities
    }
}
