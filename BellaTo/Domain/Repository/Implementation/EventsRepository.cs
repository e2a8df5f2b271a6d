/*
 * Wraps the event endpoints of the API and turns HTTP error statuses into the app's own
 * exceptions. Fetching one event, attending, leaving and adding a guest share
 * GetAndHandleExOnGetEvent, declining uses GetAndHandleExOnDeclineEvent, and the event list calls
 * the API unwrapped. The only shared state is the API client and data store from the base class,
 * which the Forbidden path of GetAndHandleExOnGetEvent clears through Logout.
 */
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils.Enums;
using Refit;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace BellaTo.Domain.Repository.Implementation {
    public class EventsRepository : BaseRepository, IEventsRepository {

        public EventsRepository( IBellaToApi api, IDataStore dataStore ) : base( api, dataStore ) {
        }


        /// <summary>
        /// Raw pass-through: API errors surface as ApiException.
        /// </summary>
        public async Task<IEnumerable<EventDto>> GetEvents( int skip, int take, DateTime fromDate, DateTime toDate, string buildingId, EventPrivateStatus? status = null, bool? isFull = null ) {
            // Status and isFull default to null and are handed to the API unchanged, as are the
            // paging and date arguments.
            return await _api.GetEvents(  skip,  take,  fromDate,  toDate,   buildingId, status, isFull );
        }

        public async Task<EventDto> GetEvent( string eventId ) {
            return await GetAndHandleExOnGetEvent( async () => {
                return await _api.GetEvent( eventId );
            } );
        }

        /// <summary>
        /// The price is sent as given; if the server answers ExpectationFailed, the caller gets
        /// EventIncorrectCostException.
        /// </summary>
        public async Task<EventDto> PostAttendance( string eventId, double eventPrice, bool? useCredits = null) {
            return await GetAndHandleExOnGetEvent( async () => {
                return await _api.PostAttendance( eventId, eventPrice, useCredits );
            } );
        }

        public async Task<EventDto> DeleteAttendance( string eventId ) {
            return await GetAndHandleExOnGetEvent( async () => {
                return await _api.DeleteAttendance( eventId );
            } );
        }

        /// <summary>
        /// Declining has its own mapper, so a Forbidden reply here does not end the session, unlike
        /// the other single-event calls.
        /// </summary>
        public async Task<EventDto> DeclineEvent( string eventId ) {
            return await GetAndHandleExOnDeclineEvent( async () => {
                return await _api.DeclineEvent( eventId );
            } );
        }

        public async Task<EventDto> AddGuest( string eventId, GuestDto guest ) {
            return await GetAndHandleExOnGetEvent( async () => {
                return await _api.AddGuest( eventId, guest );
            } );
        }

        /// <summary>
        /// Forbidden here means a deleted user: logout happens, and the body is read as
        /// OtherErrorResponse, whose Error is a plain string.
        /// </summary>
        protected async Task<T> GetAndHandleExOnGetEvent<T>( Func<Task<T>> getRemoteFunc ) {
            try {
                return await getRemoteFunc();
            }
            catch( ApiException ex ) {
                // For Conflict or BadRequest the message is the error description from the body,
                // or the raw content when the body has none.
                if( ex.StatusCode == HttpStatusCode.Conflict || ex.StatusCode == HttpStatusCode.BadRequest ) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception( errorModel?.Error?.Description ?? ex.Content );
                }
                else if( ex.StatusCode == HttpStatusCode.Forbidden ) {
                    // Logout(false) runs before the body is read, so the user id and all cached
                    // items are already cleared when DeletedUserException reaches the caller;
                    // notifications are left as they are.
                    await Logout( false );
                    var errorModel = await ex.GetContentAsAsync<OtherErrorResponse>();
                    throw new Utils.Exceptions.DeletedUserException( errorModel?.Error ?? string.Empty );
                }
                else if (ex.StatusCode == HttpStatusCode.NotFound) {
                    // NotFound becomes EventNotFoundException, with an empty message when the body
                    // has no description.
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Utils.Exceptions.EventNotFoundException( errorModel?.Error?.Description ?? string.Empty );
                }
                else if( ex.StatusCode == HttpStatusCode.ExpectationFailed ) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    // This exception always carries an empty message, whatever the body contains.
                    throw new Utils.Exceptions.EventIncorrectCostException( string.Empty );
                }
                // Any other status is rethrown as ApiException, and errors that are not
                // ApiException are not caught here at all.
                throw ex;
            }
        }

        /// <summary>
        /// The body is parsed only for the statuses mapped here; any other is rethrown as it came.
        /// Forbidden means the action is not allowed and does not log out.
        /// </summary>
        protected async Task<T> GetAndHandleExOnDeclineEvent<T>( Func<Task<T>> getRemoteFunc ) {
            try {
                return await getRemoteFunc();
            }
            catch( ApiException ex ) {
                if( ex.StatusCode == HttpStatusCode.Conflict || ex.StatusCode == HttpStatusCode.BadRequest ) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    throw new Exception( errorModel?.Error?.Description ?? ex.Content );
                }
                else if( ex.StatusCode == HttpStatusCode.Forbidden ) {
                    var errorModel = await ex.GetContentAsAsync<ApiErrorResponse>();
                    // The description, or an empty string, becomes the InvalidActionException
                    // message.
                    throw new Utils.Exceptions.InvalidActionException( errorModel?.Error?.Description ?? string.Empty );
                }
                throw ex;
            }
        }
    }
}
