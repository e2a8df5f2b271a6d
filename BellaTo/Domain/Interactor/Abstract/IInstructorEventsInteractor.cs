/*
 * Declares instructor event operations: sub and schedule lists by date range, sub requests,
 * check-in and check-out, guests, members, submission and single-event reads. It also exposes two
 * change events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IInstructorEventsInteractor
	{
		event EventHandler<InstructorEvent> InstructorEventUpdated;
		event EventHandler ShouldUpdateInstructorEvents;

		/// <summary>
		/// Both list methods take a DateTime range and page with skip 0 and take 15 by default.
		/// </summary>
		Task<Response<IEnumerable<InstructorEvent>>> GetSubEvents(DateTime fromDate, DateTime toDate, int skip = 0, int take = 15);
		Task<Response<IEnumerable<InstructorEvent>>> GetScheduleEvents(DateTime fromDate, DateTime toDate, int skip = 0, int take = 15);
        Task<Response<InstructorEvent>> RequestSub(InstructorEvent e);
		Task<Response<InstructorEvent>> Sub(InstructorEvent e);
		Task<Response<InstructorEvent>> CheckIn(string eventId, string userId);
		Task<Response<InstructorEvent>> CheckOut(string eventId, string userId);
		Task<Response<InstructorEvent>> AddGuest(string eventId, Guest guest);
		Task<Response<InstructorEvent>> AddMembers(string eventId, string[] members);
		Task<Response<InstructorEvent>> SubmitEvent(string eventId, int residentsAttended);
		Task<Response<InstructorEvent>> GetInstructorEvent(string eventId);
		/// <summary>
		/// The only synchronous member here; it takes an event object and returns nothing.
		/// </summary>
		void UpdateEvent(InstructorEvent e);
	}
}
