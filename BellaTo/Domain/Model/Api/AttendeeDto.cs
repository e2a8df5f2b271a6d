/*
 * Describes one event attendee with a visited flag, a paid amount, and resident and guest users.
 */
namespace BellaTo.Domain.Model.Api
{
    public class AttendeeDto
    {
        public bool IsVisited { get; set; }
        public double PaidAmount { get; set; }
        
        public UserBaseDto Resident { get; set; }

        public UserBaseDto Guest { get; set; }
    }
}
