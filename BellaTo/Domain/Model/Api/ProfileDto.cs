/*
 * Sent in AccountInteractor's updates and returned by the server after each one, then mapped to
 * the domain Profile; the update body leaves Id, ImagePath and IsPushTurnedOn unset.
 */
using System;
using BellaTo.Utils.Enums;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The signed-in user's profile; residents fill the building fields, instructors the address,
    /// distance and skills.
    /// </summary>
    public class ProfileDto
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Birthday is a DateTime with no offset, unlike the DateTimeOffset fields below and
        /// InstructorRegisterDto.Birthday.
        /// </summary>
        public DateTime? Birthday { get; set; }
        public Gender Gender { get; set; }
        public string WorkPlace { get; set; }
        public AddressDto HomeAddress { get; set; }
        public string DistanceFromHome { get; set; }
        public SkillEnum[] Skills { get; set; }
        public string BuildingChooseReason { get; set; }
        public DateTimeOffset? MovedIn { get; set; }
        public DateTimeOffset? LeaseExpires { get; set; }
        public ImagePathDto ImagePath { get; set; }
        public bool IsPushTurnedOn { get; set; }
    }
}
