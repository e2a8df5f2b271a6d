namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The post no longer exists.
    /// </summary>
    public class PostNotFoundException : BellaToException
    {
        public PostNotFoundException(string message) : base(message)
        {
        }
    }
}
