namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The account is inactive; the session has ended.
    /// </summary>
    public class InactiveInstructorException : BellaToException
    {
        public InactiveInstructorException(string message) : base(message)
        {
        }
    }
}
