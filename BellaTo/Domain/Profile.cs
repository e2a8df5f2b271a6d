/*
 * Holds a user's profile for display and comparison. The shortest constructor sets the fields
 * every user shares. One overload adds resident details: move-in and lease dates, the reason for
 * choosing the building, and an Address holding only the apartment. Another adds instructor
 * details: a full address, a distance from home and skills. FromInstructor copies a profile
 * through the instructor overload, and Equals compares a chosen subset of fields rather than all
 * of them.
 */
using BellaTo.Utils.Enums;
using Prism.Mvvm;
using System;

namespace BellaTo.Domain
{
    public class Profile : BindableBase, IEquatable<Profile>
    {
        string _imagePath;

        public Profile(string email, string firstName, string lastName, string phoneNumber, DateTime? birthday, string workPlace,
                       Gender gender)
        {
            Email = email;
            FirstName = firstName;
            LastName = lastName;
            PhoneNumber = phoneNumber;
            Birthday = birthday;
            WorkPlace = workPlace;
            Gender = gender;
        }
        public Profile(string email, string firstName, string lastName, string phoneNumber, DateTime? birthday, string workPlace,
                       Gender gender, string buildingChooseReason, DateTimeOffset movedIn, DateTimeOffset leaseExpires, string apt) : this(email, firstName, lastName, phoneNumber, birthday, workPlace, gender)
        {
            // Only Apartment is filled; City, State, ZipCode and StreetAddress stay null.
            HomeAddress = new Address { Apartment = apt };
            MovedIn = movedIn;
            LeaseExpires = leaseExpires;
            BuildingChooseReason = buildingChooseReason;
        }

        public Profile(string email, string firstName, string lastName, string phoneNumber, DateTime? birthday, string workPlace,
                       Gender gender, Address homeAddress, string distanceFromHome, SkillEnum[] skills) : this(email, firstName, lastName, phoneNumber,birthday, workPlace, gender)
        {
            HomeAddress = homeAddress;
            DistanceFromHome = distanceFromHome;
            Skills = skills;
        }

        /// <summary>
        /// Copies only the shared and instructor fields, so Id, ImagePath, IsPushTurnedOn, MovedIn,
        /// LeaseExpires and BuildingChooseReason are not carried over. The Address object and the
        /// Skills array are shared with the source, not duplicated.
        /// </summary>
        public static Profile FromInstructor(Profile profile)
        {
            return new Profile(profile.Email, profile.FirstName, profile.LastName, profile.PhoneNumber,
                               profile.Birthday, profile.WorkPlace, profile.Gender, profile.HomeAddress,
                               profile.DistanceFromHome, profile.Skills);
        }

        public string Id { get; set; }

        public string Email { get; set; }

        public Gender Gender { get; set; }

        public string PhoneNumber { get; set; }

        public DateTime? Birthday { get; set; }

        public string WorkPlace { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public Address HomeAddress { get; set; }

        public string DistanceFromHome { get; set; }

        public SkillEnum[] Skills { get; set; }

        public string BuildingChooseReason { get; set; }

        public DateTimeOffset? MovedIn { get; set; }

        public DateTimeOffset? LeaseExpires { get; set; }

        public string ImagePath 
        { 
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }

        /// <summary>
        /// Joins the names with one space, and a null part becomes empty: FirstName "A" with a null
        /// LastName gives "A ".
        /// </summary>
        public string FullName => FirstName + " " + LastName;

        /// <summary>
        /// Ignores Id, ImagePath, DistanceFromHome, Skills, IsPushTurnedOn and every address part
        /// except Apartment, so two profiles that differ only in Skills are equal. other must not
        /// be null, because other.Email is read without a check.
        /// </summary>
        public bool Equals(Profile other)
        {
            return Email == other.Email && Gender == other.Gender && PhoneNumber == other.PhoneNumber
                   && Birthday == other.Birthday && WorkPlace== other.WorkPlace && FirstName == other.FirstName
                   && LastName==other.LastName && BuildingChooseReason == other.BuildingChooseReason
                   && HomeAddress?.Apartment == other.HomeAddress?.Apartment
                   && LeaseExpires == other.LeaseExpires
                   && MovedIn == other.MovedIn;
        }

        public bool IsPushTurnedOn { get; set; }
    }
}
