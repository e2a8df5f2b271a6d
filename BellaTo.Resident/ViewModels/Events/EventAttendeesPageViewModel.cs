/*
 * Shows a list of users handed over by the navigating page and titles the page by whether the
 * event is private. It loads nothing itself, so all data arrives through navigation parameters.
 */
using System.Collections.Generic;
using Acr.UserDialogs;
using BellaTo.Domain;
using BellaTo.ViewModels;
using Prism.Navigation;

namespace BellaTo.Resident.ViewModels.Events
{
    public class EventAttendeesPageViewModel : ViewModelBase
    {
        public EventAttendeesPageViewModel(INavigationService navigationService, 
                                           IUserDialogs userDialogs) : base(navigationService, userDialogs)
        {
        }

        private IEnumerable<UserBase> _attendees;
        public IEnumerable<UserBase> Attendees
        {
            get => _attendees;
            set => SetProperty(ref _attendees, value);

        }

        private bool _isPrivateEvent;
        public bool IsPrivateEvent
        {
            get => _isPrivateEvent;
            set => SetProperty(ref _isPrivateEvent, value);
        }

        #region -- Overrides --

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The cast fails if the "isPrivateEvent" key is missing or holds a non-bool value.
            IsPrivateEvent = (bool)parameters["isPrivateEvent"];

            // A private event labels the list "Interested", a public one "Is Going".
            Title = IsPrivateEvent ? "Interested" : "Is Going";

            // A null value passes this cast and leaves Attendees null.
            Attendees = (IEnumerable<UserBase>)parameters["attendees"];
        }
        #endregion
    }
}
