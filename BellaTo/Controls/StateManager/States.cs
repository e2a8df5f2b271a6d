/*
 * Display states a view can take: loading, normal, error, or empty.
 */
namespace BellaTo.Controls.StateManager
{
    public enum States
    {
        Loading,
        Normal,
        Error,
        NoData,
        NoFilteredData
    }
}
