namespace BellaTo.Converters
{
    /// <summary>
    /// The background of a gender choice: active when it is the one chosen.
    /// </summary>
    public class GenderToBackgroundColorConverter : SelectionToColorConverter
    {
    }
}
