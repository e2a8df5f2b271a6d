namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The server does not allow this action.
    /// </summary>
    public class InvalidActionException : BellaToException
    {
        public InvalidActionException(string message) : base(message)
        {
        }
    }
}
