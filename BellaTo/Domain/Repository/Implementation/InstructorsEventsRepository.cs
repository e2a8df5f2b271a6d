/*
 * Calls the instructor event API for single events, date-ranged lists, substitute requests,
 * check-in and check-out, guests, members and event submission. Most calls go through
 * GetAndHandleExOnInstructorEventAction. Adding members uses GetAndHandleExOnAddMember, which
 * reads 409 as a member who already attended. The two list methods turn their dates into
 * day-bounded strings and call the API directly, so an ApiException there reaches the caller
 * unmapped.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using BellaTo.Domain.Api;
using BellaTo.Domain.Exceptions;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils.Exceptions;
using Refit;
using BellaTo.Data.Cache.DataStore;

namespace BellaTo.Domain.Repository.Implementation
{
    public class InstructorsEventsRepository: BaseRepository, IInstructorsEventsRepository
    {
        /// <summary>
        /// The time part is fixed in the format, so any DateTime becomes the start of its day; a
        /// 14:30 time still yields 00:00:00. In a custom format the colon is the current culture's
        /// time separator.
        /// </summary>
        private string _fromDateFormat = "yyyy-MM-dd 00:00:00";
        /// <summary>
        /// Closes the range at the last whole second of toDate's day, so a range whose from and to
        /// fall on the same day covers that whole day.
        /// </summary>
        private string _toDateFormat = "yyyy-MM-dd 23:59:59";
        public InstructorsEventsRepository(IBellaToApi api, IDataStore dataStore) : base(api, dataStore)
        {
        }

        public async Task<InstructorEventDto> GetInstructorEvent(string eventId)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>{
                    return await _api.GetInstructorEvent(eventId);
                });
        }

        public async Task<IEnumerable<InstructorEventDto>> GetInstructorEvents(int skip, int take, DateTime fromDate, DateTime toDate, string instructorId)
        {
            var from = fromDate.ToString(_fromDateFormat);
            var to = toDate.ToString(_toDateFormat);
            return await _api.GetInstructorEvents(skip, take, from, to, instructorId);
        }

        public async Task<IEnumerable<InstructorEventDto>> GetSubEvents(int skip, int take, DateTime fromDate, DateTime toDate)
        {
            var from = fromDate.ToString(_fromDateFormat);
            var to = toDate.ToString(_toDateFormat);
            var res = await _api.GetSubEvents(skip, take, from, to);
            // A missing Data list becomes an empty list, so a non-null response never yields null
            // from this method.
            return res.Data ?? new List<InstructorEventDto>();
        }

        public async Task<InstructorEventDto> PostRequestSub(string eventId)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>
            {
                return await _api.RequestSub(eventId);
            });
        }

        public async Task<InstructorEventDto> PostSub(string eventId)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>
                {
                    return await _api.Sub(eventId);
                });
        }

        public async Task<InstructorEventDto> CheckIn(string eventId, string userId)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>
            {
                return await _api.CheckIn(eventId, userId);
            });
        }

        public async Task<InstructorEventDto> CheckOut(string eventId, string userId)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>
            {
                return await _api.CheckOut(eventId, userId);
            });
        }

        public async Task<InstructorEventDto> AddGuest(string eventId, GuestDto guest)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>
            {
                return await _api.AddGuest(eventId, guest);
            });
        }
        
        /// <summary>
        /// members is sent as given; an empty array is not checked here.
        /// </summary>
        public async Task<InstructorEventDto> AddMembers(string eventId, string[] members)
        {
            return await GetAndHandleExOnAddMember(async () =>
                {
                    return await _api.AddMembers(eventId, members);
                });
        }

        public async Task<InstructorEventDto> SubmitEvent(string eventId, int residentsAttended)
        {
            return await GetAndHandleExOnInstructorEventAction(async () =>
            {
                // residentsAttended is passed through without any range check.
                return await _api.SubmitEvent(eventId, residentsAttended);
            });
        }

        /// <summary>
        /// The error body is parsed only for the statuses mapped here. 400 and 409 become
        /// Exception, 403 becomes InactiveInstructorException, and 404 becomes
        /// EventNotFoundException with the server description or empty text. Other statuses are
        /// rethrown.
        /// </summary>
        protected async Task<T> GetAndHandleExOnInstructorEventAction<T>(Func<Task<T>> getRemoteFunc)
        {
            try
            {
                return await getRemoteFunc.Invoke();
            }
            catch (ApiException ex)
            {
                // 400 and 409 share handling: the message is the body's Description, else the raw
                // response content.
                if (ex.StatusCode == HttpStatusCode.Conflict || ex.StatusCode == HttpStatusCode.BadRequest)
                {
                    ApiErrorResponse err = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception(err?.Error?.Description ?? ex.Content);
                }
                // Here 403 means an inactive instructor; unlike the feed handler, no logout
                // happens.
                if (ex.StatusCode == HttpStatusCode.Forbidden)
                {
                    ApiErrorResponse err = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new InactiveInstructorException(err?.Error?.Description ?? ex.Content);
                }
                if (ex.StatusCode == HttpStatusCode.NotFound)
                {
                    ApiErrorResponse err = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new EventNotFoundException(err?.Error?.Description ?? String.Empty);
                }

                // Statuses not listed, such as 401 or 500, reach the caller as the original
                // ApiException.
                throw ex;
            }
        }

        /// <summary>
        /// Maps errors from adding members. 400 keeps the server description or the raw content.
        /// 409 becomes MemberAlreadyAttendedToEvent with an empty message and no body read. Every
        /// other status, 403 and 404 included, is rethrown unmapped.
        /// </summary>
        protected async Task<T> GetAndHandleExOnAddMember<T>(Func<Task<T>> getRemoteFunc)
        {
            try
            {
                return await getRemoteFunc.Invoke();
            }
            catch (ApiException ex)
            {
                if(ex.StatusCode == HttpStatusCode.BadRequest)
                {
                    var err = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception(err?.Error?.Description ?? ex.Content);
                }
                if(ex.StatusCode == HttpStatusCode.Conflict)
                {
                    throw new MemberAlreadyAttendedToEvent(String.Empty);
                }

                throw ex;
            }
        }
    }
}
