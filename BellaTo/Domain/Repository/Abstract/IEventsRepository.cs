/*
 * Event access for residents: listing the events of a building within a date range, fetching one
 * event, attending, cancelling attendance, declining, and adding a guest. Every call returns
 * EventDto data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaTo.Domain.Model.Api;
using BellaTo.Utils.Enums;
using Refit;

namespace BellaTo.Domain.Repository.Abstract
{
    public interface IEventsRepository
    {
        /// <summary>
        /// status and isFull are nullable and default to null, so a caller can leave either filter
        /// out.
        /// </summary>
        Task<IEnumerable<EventDto>> GetEvents(int skip, int take, DateTime fromDate, DateTime toDate, string buildingId, EventPrivateStatus? status = null, bool? isFull = null);

        Task<EventDto> GetEvent(string eventId);

        /// <summary>
        /// useCredits defaults to null, so callers may pass only the price.
        /// </summary>
        Task<EventDto> PostAttendance(string eventId, double eventPrice, bool? useCredits = null);

        Task<EventDto> DeleteAttendance(string eventId);

        Task<EventDto> DeclineEvent(string eventId);

        Task<EventDto> AddGuest(string eventId, GuestDto guest);
    }
}
