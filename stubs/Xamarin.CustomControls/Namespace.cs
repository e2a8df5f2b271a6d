// Stands in for Xamarin.CustomControls: EventDetailsPage only imports the namespace and calls nothing in it, so it holds one internal type.
namespace Xamarin.CustomControls
{
    internal static class Namespace
    {
    }
}
