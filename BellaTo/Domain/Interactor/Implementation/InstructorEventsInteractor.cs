/*
 * Connects instructor screens to the instructor events repository. Each call runs inside the
 * inherited GetResponse wrapper, and the DTOs that come back are mapped to InstructorEvent with
 * AutoMapper. Calls that change a single event raise InstructorEventUpdated with the mapped
 * result. The two sub-request calls raise ShouldUpdateInstructorEvents so that listeners reload
 * their lists. GetSubEvents and GetScheduleEvents fetch the same page for the current user and
 * split it at a cutoff of eight hours before now. Unsubmitted events that started before that
 * cutoff go to the sub list, the rest go to the schedule list, and submitted events go to neither.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class InstructorEventsInteractor : BaseInteractor, IInstructorEventsInteractor
    {
        readonly IMapper _mapper;
        readonly IDataStore _dataStore;
        readonly IInstructorsEventsRepository _instructorsEventsRepository;

        public InstructorEventsInteractor(IInstructorsEventsRepository instructorsEventsRepository, IDataStore dataStore, IMapper mapper)
        {
            _mapper = mapper;
            _dataStore = dataStore;
            _instructorsEventsRepository = instructorsEventsRepository;
        }

        /// <summary>
        /// Raised only by RequestSub and Sub, after the wrapped call returns and without a payload,
        /// to tell listeners to reload their event lists.
        /// </summary>
        public event EventHandler ShouldUpdateInstructorEvents;
        /// <summary>
        /// Raised with the freshly mapped event by the single-event calls, except Sub and
        /// SubmitEvent, and by UpdateEvent.
        /// </summary>
        public event EventHandler<InstructorEvent> InstructorEventUpdated;

        /// <summary>
        /// When the repository returns null, the result is an empty InstructorEvent rather than
        /// null, and no update event is raised.
        /// </summary>
        public async Task<Response<InstructorEvent>> GetInstructorEvent(string eventId)
        {
            return await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.GetInstructorEvent(eventId);
                var instructorEvent = new InstructorEvent();
                if (instructorEventDto != null)
                {
                    instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                    InstructorEventUpdated?.Invoke(this, instructorEvent);
                }
                return instructorEvent;
            });
        }

        /// <summary>
        /// Skip and take are applied by the repository before the local filter, so a page can hold
        /// fewer than take items or none, even when more events exist.
        /// </summary>
        public async Task<Response<IEnumerable<InstructorEvent>>> GetSubEvents(DateTime fromDate, DateTime toDate, int skip = 0, int take = 15)
        {
            return await GetResponse<IEnumerable<InstructorEvent>>(async () =>
            {
                var instructorEventsDto = await _instructorsEventsRepository.GetInstructorEvents(skip, take, fromDate, toDate, UserId);
                var instructorEvents = new List<InstructorEvent>();
                if (instructorEventsDto == null) return instructorEvents;
                foreach (var instructorEventDto in instructorEventsDto)
                {
                    // For example, at 12:00 the cutoff is 04:00. An unsubmitted event at 03:00 is
                    // kept here, while one at 05:00 is skipped and appears in GetScheduleEvents
                    // instead.
                    var instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                    // Open event if the event hasn't been submmited and the event is in the past (8 hours in the past)
                    if (instructorEvent.IsSubmited || instructorEvent.StartTime >= DateTime.Now.AddHours(-8)) continue;
                    instructorEvents.Add(instructorEvent);
                }
                return instructorEvents;
            });
        }

        /// <summary>
        /// Uses the same repository page as GetSubEvents with the opposite time test, so an
        /// unsubmitted event lands in exactly one of the two lists.
        /// </summary>
        public async Task<Response<IEnumerable<InstructorEvent>>> GetScheduleEvents(DateTime fromDate, DateTime toDate, int skip = 0, int take = 15)
        {
            return await GetResponse<IEnumerable<InstructorEvent>>(async () =>
            {
                var instructorEventsDto = await _instructorsEventsRepository.GetInstructorEvents(skip, take, fromDate, toDate, UserId);
                var instructorEvents = new List<InstructorEvent>();
                if (instructorEventsDto == null) return instructorEvents;
                foreach (var instructorEventDto in instructorEventsDto)
                {
                    var instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                    // An event exactly at the cutoff passes here and is skipped by GetSubEvents.
                    if (instructorEvent.IsSubmited || instructorEvent.StartTime < DateTime.Now.AddHours(-8)) continue;
                    instructorEvents.Add(instructorEvent);
                }
                return instructorEvents;
            });
        }

        /// <summary>
        /// A null repository result yields an empty InstructorEvent and no InstructorEventUpdated.
        /// </summary>
        public async Task<Response<InstructorEvent>> RequestSub(InstructorEvent instructorEvent)
        {
            var response = await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.PostRequestSub(instructorEvent.Id);
                var updatedEvent = new InstructorEvent();
                if (instructorEventDto != null)
                {
                    updatedEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                    InstructorEventUpdated?.Invoke(this, updatedEvent);
                }
                return updatedEvent;
            });
            // This is outside the wrapped call, so it runs once GetResponse returns, whether or
            // not the repository gave back an event.
            ShouldUpdateInstructorEvents?.Invoke(this, EventArgs.Empty);
            return response;
        }

        /// <summary>
        /// Unlike RequestSub, the DTO is mapped without a null check and only the list-refresh
        /// event is raised, not InstructorEventUpdated.
        /// </summary>
        public async Task<Response<InstructorEvent>> Sub(InstructorEvent instructorEvent)
        {
            var response = await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.PostSub(instructorEvent.Id);
                return _mapper.Map<InstructorEvent>(instructorEventDto);
            });

            ShouldUpdateInstructorEvents?.Invoke(this, EventArgs.Empty);

            return response;
        }

        /// <summary>
        /// The mapped event is broadcast unconditionally. CheckOut below follows the same pattern.
        /// </summary>
        public async Task<Response<InstructorEvent>> CheckIn(string eventId, string userId)
        {
            return await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.CheckIn(eventId, userId);
                var instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                InstructorEventUpdated?.Invoke(this, instructorEvent);
                return instructorEvent;
            });
        }

        public async Task<Response<InstructorEvent>> CheckOut(string eventId, string userId)
        {
            return await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.CheckOut(eventId, userId);
                var instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                InstructorEventUpdated?.Invoke(this, instructorEvent);
                return instructorEvent;
            });
        }

        public async Task<Response<InstructorEvent>> AddGuest(string eventId, Guest guest)
        {
            return await GetResponse(async () =>
            {
                // The domain Guest is mapped to GuestDto before it is sent, which is the reverse
                // of the mapping direction used elsewhere.
                var guestDto = _mapper.Map<GuestDto>(guest);
                var instructorEventDto = await _instructorsEventsRepository.AddGuest(eventId, guestDto);
                var instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                InstructorEventUpdated?.Invoke(this, instructorEvent);
                return instructorEvent;
            });
        }

        public async Task<Response<InstructorEvent>> AddMembers(string eventId, string[] members)
        {
            return await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.AddMembers(eventId, members);
                var instructorEvent = _mapper.Map<InstructorEvent>(instructorEventDto);
                InstructorEventUpdated?.Invoke(this, instructorEvent);
                return instructorEvent;
            });
        }

        /// <summary>
        /// residentsAttended is passed through unchanged, and no event is raised, so listeners are
        /// not told about the submission from here.
        /// </summary>
        public async Task<Response<InstructorEvent>> SubmitEvent(string eventId, int residentsAttended)
        {
            return await GetResponse(async () =>
            {
                var instructorEventDto = await _instructorsEventsRepository.SubmitEvent(eventId, residentsAttended);
                return _mapper.Map<InstructorEvent>(instructorEventDto);
            });
        }

        /// <summary>
        /// Lets a caller broadcast an event it changed locally to the same listeners, with no
        /// repository call.
        /// </summary>
        public void UpdateEvent(InstructorEvent instructorEvent)
        {
            InstructorEventUpdated?.Invoke(this, instructorEvent);
        }

        /// <summary>
        /// Read from the stored token on each access, so it reflects whichever token the data store
        /// holds when a list is requested.
        /// </summary>
        string UserId => _dataStore.Token.Get().UserId;
    }
}
