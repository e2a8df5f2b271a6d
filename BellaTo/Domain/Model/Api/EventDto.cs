/*
 * An event as the server sends it: place, instructor, capacity, privacy, payment and time, plus
 * the residents who attend, can see or declined it.
 */
using System;
using System.Collections.Generic;
using BellaTo.Utils.Enums;

namespace BellaTo.Domain.Model.Api
{
    public class EventDto
    {
        public string Id { get; set; }
        public ImagePathDto ImagePath { get; set; }
        public string Name { get; set; }
        public string Room { get; set; }
        /// <summary>
        /// Floor is an int, so an event without a floor reads as 0.
        /// </summary>
        public int Floor { get; set; }
        public BuildingDto Building { get; set; }
        public UserBaseDto Instructor { get; set; }
        public string Description { get; set; }
        public int MaxNumberOfAttendance { get; set; }
        public EventPrivateStatus EventPrivateStatus { get; set; }
        public EventPaymentType EventPaymentType { get; set; }
        public double Price { get; set; }
        /// <summary>
        /// Start and end keep their UTC offset, so comparing them compares instants.
        /// </summary>
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }

        /// <summary>
        /// Every entry names its resident; a guest entry names the resident who brought the guest.
        /// </summary>
        public IEnumerable<AttendeeDto> Attendees { get; set; }
        public IEnumerable<UserBaseDto> VisibleForResidents { get; set; }
        /// <summary>
        /// Residents who turned the event down, kept as a list separate from Attendees.
        /// </summary>
        public IEnumerable<UserBaseDto> DeclinedResidents { get; set; }
    }
}
