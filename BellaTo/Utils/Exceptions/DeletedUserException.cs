namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The user no longer exists; the session has ended.
    /// </summary>
    public class DeletedUserException : BellaToException
    {
        public DeletedUserException(string message) : base(message)
        {
        }
    }
}
