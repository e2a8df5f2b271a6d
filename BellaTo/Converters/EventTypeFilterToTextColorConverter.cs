namespace BellaTo.Converters
{
    /// <summary>
    /// The text colour of an event type filter tab: active when it is the one chosen.
    /// </summary>
    public class EventTypeFilterToTextColorConverter : SelectionToColorConverter
    {
    }
}
