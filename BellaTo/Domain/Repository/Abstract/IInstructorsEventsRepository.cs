/*
 * Instructor-side event work: listing the events in a date range, either for an instructor or as
 * sub events, requesting and taking subs, checking users in and out, adding guests and members,
 * and submitting an event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IInstructorsEventsRepository
    {
        Task<IEnumerable<InstructorEventDto>> GetInstructorEvents(int skip, int take, DateTime fromDate, DateTime toDate, string instructorId);

        Task<IEnumerable<InstructorEventDto>> GetSubEvents(int skip, int take, DateTime fromDate, DateTime toDate);

        Task<InstructorEventDto> PostRequestSub(string eventId);

        Task<InstructorEventDto> PostSub(string eventId);

        /// <summary>
        /// Check-in and check-out name both the event and the user.
        /// </summary>
        Task<InstructorEventDto> CheckIn(string eventId, string userId);

        Task<InstructorEventDto> CheckOut(string eventId, string userId);

        Task<InstructorEventDto> AddGuest(string eventId, GuestDto guest);

        Task<InstructorEventDto> AddMembers(string eventId, string[] members);

        /// <summary>
        /// Submission carries the attendance count as a plain int.
        /// </summary>
        Task<InstructorEventDto> SubmitEvent(string eventId, int residentsAttended);

        Task<InstructorEventDto> GetInstructorEvent(string eventId);
    }
}
