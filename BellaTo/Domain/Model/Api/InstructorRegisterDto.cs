/*
 * A flat sign-up body: the address comes as separate fields rather than as an AddressDto like
 * ProfileDto.HomeAddress.
 */
using System;
using BellaTo.Utils.Enums;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// An instructor's sign-up as AuthRepository sends it, mapped from InstructorRegisterModel.
    /// </summary>
    public class InstructorRegisterDto
    {
        public string Secret { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Birthday may be null, and unlike ProfileDto.Birthday it keeps a UTC offset.
        /// </summary>
        public DateTimeOffset? Birthday { get; set; }
        public Gender Gender { get; set; }
        public string WorkPlace { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Apartment { get; set; }
        public string StreetAddress { get; set; }
        public string DistanceFromHome { get; set; }
        /// <summary>
        /// Skills travel as an array of SkillEnum, the same shape ProfileDto uses.
        /// </summary>
        public SkillEnum[] Skills { get; set; }
    }
}
