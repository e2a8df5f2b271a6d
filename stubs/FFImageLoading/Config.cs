// Stands in for FFImageLoading.Config: BaseApplication only imports the namespace and calls nothing in it, so it holds one internal type.
namespace FFImageLoading.Config
{
    internal static class Namespace
    {
    }
}
