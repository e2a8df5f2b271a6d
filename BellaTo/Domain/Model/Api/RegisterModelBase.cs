using System;
using BellaTo.Utils.Enums;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// What every sign-up asks for, filled step by step and emptied by Clear.
    /// </summary>
    public abstract class RegisterModelBase
    {
        protected RegisterModelBase()
        {
            Gender = Gender.None;
        }

        protected RegisterModelBase(string firstName, string lastName, string email, string password, Gender gender,
                                    string phoneNumber, DateTimeOffset birthday, string work)
        {
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Password = password;
            Gender = gender;
            PhoneNumber = phoneNumber;
            Birthday = birthday;
            WorkPlace = work;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public Gender Gender { get; set; }
        public string PhoneNumber { get; set; }
        public DateTimeOffset? Birthday { get; set; }
        public string WorkPlace { get; set; }

        /// <summary>
        /// Gender goes back to None, which the sign-up pages read as not chosen yet.
        /// </summary>
        public virtual void Clear()
        {
            FirstName = null;
            LastName = null;
            Email = null;
            Password = null;
            Gender = Gender.None;
            PhoneNumber = null;
            Birthday = null;
            WorkPlace = null;
        }
    }
}
