namespace BellaTo.Utils.Exceptions
{
    /// <summary>
    /// The price sent for the event is no longer its price.
    /// </summary>
    public class EventIncorrectCostException : BellaToException
    {
        public EventIncorrectCostException(string message) : base(message)
        {
        }
    }
}
