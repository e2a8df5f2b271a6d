/*
 * Validates an optional birthday string: an empty value passes. Otherwise the value must parse as
 * an en-US date, be at least 10 characters long, fall within the last 100 years and be at least 21
 * years ago, and each failed check sets its own message.
 */
using System;
using System.Globalization;

namespace BellaTo.Validations.Rules
{
    public class BirthdayRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }

            var cultureInfo = new CultureInfo("en-US", true);

            // Parses as a US date (MM/DD/YYYY), whatever the device's culture.
            var isValid = DateTime.TryParse(value, cultureInfo, DateTimeStyles.None, out var birthday);

            // The length check rejects strings that parse but are short, such as a month or day
            // written without a leading zero.
            if (!isValid || value.Length < 10)
            {
                ValidationMessage = "Birthday format should be MM/DD/YYYY.";
                return false;
            }

            // AddYears throws when the result passes DateTime's maximum year, so a far-future year
            // lands in the catch and gets the 100-years message.
            try
            {
                isValid = (birthday.AddYears(100) >= DateTimeOffset.Now);

                if (!isValid)
                {
                    ValidationMessage = "Birthday should be not more than 100 years ago.";
                    return isValid;
                }

                isValid = birthday.AddYears(21) <= DateTimeOffset.Now;

                if (!isValid)
                {
                    ValidationMessage = "You should be at least 21 years old.";
                }

                return isValid;
            }
            catch
            {
                ValidationMessage = "Birthday should be not more than 100 years ago.";
                return false;
            }
        }
    }
}
