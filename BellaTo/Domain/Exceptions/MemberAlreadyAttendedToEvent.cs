using BellaTo.Utils.Exceptions;

namespace BellaTo.Domain.Exceptions
{
    /// <summary>
    /// Some of the members added to an event already attend it.
    /// </summary>
    public class MemberAlreadyAttendedToEvent : BellaToException
    {
        public MemberAlreadyAttendedToEvent(string message) : base(message)
        {
        }
    }
}
