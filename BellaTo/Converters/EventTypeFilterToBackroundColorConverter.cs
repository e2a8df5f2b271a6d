namespace BellaTo.Converters
{
    /// <summary>
    /// The background of an event type filter tab: active when it is the one chosen.
    /// </summary>
    public class EventTypeFilterToBackroundColorConverter : SelectionToColorConverter
    {
    }
}
