// Stand-in for Rg.Plugins.Popup (not served here): Rg.Plugins.Popup.Extensions, imported by the project but none of it called.
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
    }
}
