namespace BellaTo.Converters
{
    /// <summary>
    /// The border colour of a gender choice: active when it is the one chosen.
    /// </summary>
    public class GenderToBorderColorConverter : SelectionToColorConverter
    {
    }
}
