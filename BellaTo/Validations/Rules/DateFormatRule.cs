/*
 * Requires a non-null string that parses as an en-US date and has at least 10 characters. A null
 * fails without changing the message, while a bad format replaces the initial birthday wording
 * with the date-format message.
 */
using System;
using System.Globalization;

namespace BellaTo.Validations.Rules
{
    public class DateFormatRule : IValidationRule<string>
    {
        public bool Check(string value)
        {
            if (value == null)
            {
                return false;
            }

            var cultureInfo = new CultureInfo("en-US", true);

            var isValid = DateTime.TryParse(value, cultureInfo, DateTimeStyles.None, out var date);

            if (!isValid || value.Length < 10)
            {
                ValidationMessage = "Date format should be MM/DD/YYYY.";
                return false;
            }

            return isValid;
        }

        public string ValidationMessage { get; set; } = "Birthday format should be MM/DD/YYYY.";
    }
}
