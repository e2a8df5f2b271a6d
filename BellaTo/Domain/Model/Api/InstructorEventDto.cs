/*
 * An EventDto with the NeedSub and IsSubmited flags added.
 */
namespace BellaTo.Domain.Model.Api
{
    public class InstructorEventDto : EventDto
    {
        public bool NeedSub { get; set; }
        public bool IsSubmited { get; set; }
    }
}
