/*
 * Declares resident event reads, attendance changes, declining and guest adding, all returning
 * Response, plus an EventUpdated notification.
 */
using BellaTo.Utils.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Abstract
{
	public interface IEventsInteractor
	{
		event Action<Event, bool> EventUpdated;

		/// <summary>
		/// This overload has no date range; both overloads page with skip 0 and take 15 and apply
		/// the All filter by default.
		/// </summary>
		Task<Response<IEnumerable<Event>>> GetEvents(int skip = 0, int take = 15, EventTypeFilterEnum eventTypeFilter = EventTypeFilterEnum.All, bool? isFull = null);
		Task<Response<IEnumerable<Event>>> GetEvents(DateTime fromDate, DateTime toDate, int skip = 0, int take = 15, EventTypeFilterEnum eventTypeFilter = EventTypeFilterEnum.All, bool? isFull = null);
		Task<Response<Event>> GetEvent(string eventId, bool? isRefreshEvent = null);
		Task<Response<bool>> ChangeAttendance(Event e, bool? useCredits = null);
		Task<Response<bool>> DeclineEvent(string eventId);
        Task<Response<Event>> AddGuest(string eventId, Guest guest);
	}
}
