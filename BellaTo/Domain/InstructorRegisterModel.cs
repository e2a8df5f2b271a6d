/*
 * Holds instructor registration data: the base registration fields plus a secret, a home address
 * split into parts, a distance from home and the chosen skills. The full constructor passes the
 * shared fields to RegisterModelBase and sets only Secret. Address, distance and skills stay null
 * until they are assigned.
 */
using System;
using BellaTo.Domain.Model.Api;
using BellaTo.Utils.Enums;

namespace BellaTo.Domain
{
    public class InstructorRegisterModel : RegisterModelBase
    {
        public InstructorRegisterModel()
        { }
        public InstructorRegisterModel(string firstName, string lastName, string email, string password, Gender gender,
                                       string phoneNumber, DateTimeOffset birthday, string work, string secret) :
            base(firstName, lastName, email, password, gender, phoneNumber, birthday, work)
        {
            Secret = secret;
        }

        public string Secret { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        public string Apartment { get; set; }

        public string StreetAddress { get; set; }

        public string DistanceFromHome { get; set; }

        public SkillEnum[] Skills { get; set; }

        /// <summary>
        /// Resets the base fields first, then nulls every field this class adds, so a reused
        /// instance keeps nothing from an earlier registration.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            Secret = null;
            City = null;
            State = null;
            ZipCode = null;
            Apartment = null;
            StreetAddress = null;
            DistanceFromHome = null;
            Skills = null;
        }
    }
}
