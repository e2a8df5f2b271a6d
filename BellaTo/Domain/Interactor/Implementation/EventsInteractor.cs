/*
 * Handles event reads and event changes for the current user through the events repository. Each
 * result, an EventDto, is mapped to a domain Event, and IsAttending and IsPaid are set by matching
 * attendee ids against the user id in the data store's token. Every operation runs its work
 * through GetResponse. GetEvent and all of the mutating calls raise EventUpdated with the freshly
 * mapped event, so listeners receive the server's returned state. The list query does not raise
 * the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils.Enums;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class EventsInteractor : BaseInteractor, IEventsInteractor
    {
        /// <summary>
        /// AutoMapper instance that converts DTOs to domain models, and Guest to GuestDto in the
        /// other direction.
        /// </summary>
        private readonly IMapper _mapper;
        private readonly IDataStore _dataStore;
        private readonly IEventsRepository _eventsRepository;

        public EventsInteractor(IEventsRepository eventsRepository, IDataStore dataStore, IMapper mapper)
        {
            _mapper = mapper;
            _dataStore = dataStore;
            _eventsRepository = eventsRepository;
        }

        /// <summary>
        /// The window starts one day before now and has no upper bound. For example, called at
        /// noon, it covers yesterday noon through DateTime.MaxValue.
        /// </summary>
        public Task<Response<IEnumerable<Event>>> GetEvents(int skip = 0, int take = 15, EventTypeFilterEnum eventTypeFilter = EventTypeFilterEnum.All, bool? isFull = null)
        {
            return GetEvents(DateTime.Now - TimeSpan.FromDays(1), DateTime.MaxValue, skip, take, eventTypeFilter, isFull);
        }

        public async Task<Response<IEnumerable<Event>>> GetEvents(DateTime fromDate, DateTime toDate, int skip = 0, int take = 15, EventTypeFilterEnum eventTypeFilter = EventTypeFilterEnum.All, bool? isFull = null)
        {
            return await GetResponse<IEnumerable<Event>>(async () =>
            {
                // Appointments are the private events, the rest the public ones.
                var privateStatus = eventTypeFilter == EventTypeFilterEnum.All ? (EventPrivateStatus?)null
                    : eventTypeFilter == EventTypeFilterEnum.Appointments ? EventPrivateStatus.Private : EventPrivateStatus.Public;
                // Paging happens in the repository, before the ended events are removed below.
                // With take 15 and 3 events already ended, the caller gets 12 items.
                var events = await _eventsRepository.GetEvents(skip, take, fromDate, toDate, GetBuildingId(), privateStatus, isFull);
                return events.Where(e => e.EndTime >= DateTimeOffset.Now).Select(e =>
                {
                    var mapped = _mapper.Map<Event>(e);
                    // IsAttending reads the ids of the mapped Event's attendees. IsPaid reads the
                    // DTO's attendees and their Resident ids.
                    mapped.IsAttending = IsAttending(mapped);
                    mapped.IsPaid = IsPaid(e);
                    return mapped;
                }).ToList();
            });
        }

        public async Task<Response<Event>> GetEvent(string eventId, bool? isRefreshEvent = null)
        {
            return await GetResponse(async () =>
            {
                var e = await _eventsRepository.GetEvent(eventId);
                // If the event is not found, the result is null and EventUpdated is not raised.
                if (e == null)
                    return null;
                var mapped = _mapper.Map<Event>(e);
                mapped.IsAttending = IsAttending(mapped);
                mapped.IsPaid = IsPaid(e);

                // A null isRefreshEvent is passed to listeners as false; the attendance and guest
                // paths always pass true.
                EventUpdated?.Invoke(mapped, isRefreshEvent ?? false);
                return mapped;
            });
        }

        public event Action<Event, bool> EventUpdated;

        /// <summary>
        /// Acts as a toggle. A user already listed as an attendee is removed; otherwise attendance
        /// is posted with the event's price and the credits option.
        /// </summary>
        public Task<Response<bool>> ChangeAttendance(Event e, bool? useCredits = null)
        {
            if (IsAttending(e))
                return DeleteAttendance(e.Id);

            return PostAttendance(e.Id, e.Price, useCredits);
        }

        private async Task<Response<bool>> PostAttendance(string eventId, double eventPrice, bool? useCredits = null)
        {
            return await GetResponse(async () =>
            {
                var ev = await _eventsRepository.PostAttendance(eventId, eventPrice, useCredits);
                var mapped = _mapper.Map<Event>(ev);
                mapped.IsAttending = IsAttending(mapped);
                mapped.IsPaid = IsPaid(ev);
                // Listeners get the event as the server returned it after the change, not the
                // caller's copy.
                EventUpdated?.Invoke(mapped, true);
                return true;
            });
        }

        private async Task<Response<bool>> DeleteAttendance(string eventId)
        {
            return await GetResponse(async () =>
            {
                var e = await _eventsRepository.DeleteAttendance(eventId);
                var mapped = _mapper.Map<Event>(e);
                mapped.IsAttending = IsAttending(mapped);
                mapped.IsPaid = IsPaid(e);
                EventUpdated?.Invoke(mapped, true);
                return true;
            });
        }

        public async Task<Response<bool>> DeclineEvent(string eventId)
        {
            return await GetResponse(async () =>
            {
                var e = await _eventsRepository.DeclineEvent(eventId);
                var mapped = _mapper.Map<Event>(e);
                mapped.IsAttending = IsAttending(mapped);
                mapped.IsPaid = IsPaid(e);
                
                EventUpdated?.Invoke(mapped, true);

                return true;
            });
        }

        public async Task<Response<Event>> AddGuest(string eventId, Guest guest)
        {
            return await GetResponse(async () =>
            {
                var guestDto = _mapper.Map<GuestDto>(guest);
                var e = await _eventsRepository.AddGuest(eventId, guestDto);
                var mapped = _mapper.Map<Event>(e);

                mapped.IsAttending = IsAttending(mapped);
                mapped.IsPaid = IsPaid(e);

                EventUpdated?.Invoke(mapped, true);

                return mapped;
            });
        }
        
        /// <summary>
        /// True when any attendee's Id equals the current user id.
        /// </summary>
        private bool IsAttending(Event e)
        {
            return e.Attendees.Select(x => x.Id).Contains(UserId);
        }

        private bool IsPaid(EventDto e)
        {
            // Counts as paid only when an attendee with PaidAmount above zero has a Resident whose
            // id equals the current user id.
            return e.Attendees.Where(x => x.PaidAmount > 0).Select(x => x.Resident.Id).Contains(UserId);
        }

        /// <summary>
        /// Reads the token on every access, so each mapping uses whichever user is signed in at the
        /// time of the call.
        /// </summary>
        private string UserId => _dataStore.Token.Get().UserId;
    }
}
