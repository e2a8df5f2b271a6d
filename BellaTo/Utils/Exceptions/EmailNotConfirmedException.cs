namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// Sign-in refused because the email address is not confirmed yet.
    /// </summary>
    public class EmailNotConfirmedException : BellaToException
    {
        public EmailNotConfirmedException(string message) : base(message)
        {
        }
    }
}
