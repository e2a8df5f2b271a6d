namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The refresh token was refused; the session has ended.
    /// </summary>
    public class IncorrectRefreshTokenException : BellaToException
    {
        public IncorrectRefreshTokenException(string message) : base(message)
        {
        }
    }
}
