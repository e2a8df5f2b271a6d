namespace BellaTo.Controls
{
    /// <summary>
    /// A password field with an underline and an error line: the image password entry with no
    /// image set.
    /// </summary>
    public class PasswordEntry : ImagePasswordEntry
    {
    }
}
