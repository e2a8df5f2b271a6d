/*
 * Switches the status bar between a light theme and a dark theme.
 */
namespace BellaTo.Utils.Helpers.Abstract
{
    public interface IStatusBarStyleHelper
    {
        void SetLightTheme();
        void SetDarkTheme();
    }
}
