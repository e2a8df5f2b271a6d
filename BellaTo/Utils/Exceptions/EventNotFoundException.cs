namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The event no longer exists.
    /// </summary>
    public class EventNotFoundException : BellaToException
    {
        public EventNotFoundException(string message) : base(message)
        {
        }
    }
}
