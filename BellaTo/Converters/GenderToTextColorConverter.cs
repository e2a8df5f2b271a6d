namespace BellaTo.Converters
{
    /// <summary>
    /// The text colour of a gender choice: active when it is the one chosen.
    /// </summary>
    public class GenderToTextColorConverter : SelectionToColorConverter
    {
    }
}
