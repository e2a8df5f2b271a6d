/*
 * Holds one scheduled event for binding to the UI. Fixed details are plain auto-properties, while
 * price, payment type, times, attendee lists and the attending, loading and paid flags go through
 * Prism's SetProperty. Only those SetProperty-backed properties raise PropertyChanged, so
 * assigning Name, Room or Instructor after a view is bound will not refresh it.
 */
using BellaTo.Utils;
using BellaTo.Utils.Enums;
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace BellaTo.Domain
{
    public class Event : BindableBase
    {
        public string Id { get; set; }

        public string ImagePath { get; set; }

        public string Name { get; set; }

        public string Room { get; set; }

        public int Floor { get; set; }

        public string BuildingId { get; set; }

        public string BuildingName { get; set; }

        public UserBase Instructor { get; set; }

        public string Description { get; set; }

        public int MaxNumberOfAttendance { get; set; }

        public EventPrivateStatus EventPrivateStatus { get; set; }

        private EventPaymentType _eventPaymentType;

        /// <summary>
        /// SetProperty compares the old and new values and raises PropertyChanged only when they
        /// differ, so setting the same payment type twice notifies once.
        /// </summary>
        public EventPaymentType EventPaymentType
        {
            get => _eventPaymentType;
            set => SetProperty(ref _eventPaymentType, value);
        }


        private double _price;

        public double Price
        {
            get => _price;
            set => SetProperty(ref _price, value);
        }

        DateTimeOffset _startTime;
        public DateTimeOffset StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        DateTimeOffset _endTime;
        public DateTimeOffset EndTime
        {
            get => _endTime;
            set => SetProperty(ref _endTime, value);
        }

        /// <summary>
        /// SetProperty compares these sequences by reference, so adding to the existing collection
        /// raises nothing; a new sequence must be assigned for the view to update.
        /// </summary>
        private IEnumerable<UserBase> attendees;
        public IEnumerable<UserBase> Attendees
        {
            get => attendees;
            set => SetProperty(ref attendees, value);
        }

        private IEnumerable<UserBase> visibleForResidents;
        public IEnumerable<UserBase> VisibleForResidents
        {
            get => visibleForResidents;
            set => SetProperty(ref visibleForResidents, value);
        }

        private IEnumerable<UserBase> declinedResidents;
        public IEnumerable<UserBase> DeclinedResidents
        {
            get => declinedResidents;
            set => SetProperty(ref declinedResidents, value);
        }
        bool _isAttending;
        public bool IsAttending
        {
            get => _isAttending;
            set => SetProperty(ref _isAttending, value);
        }

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        bool _isPaid;
        public bool IsPaid
        {
            get => _isPaid;
            set => SetProperty(ref _isPaid, value);
        }
    }
}
