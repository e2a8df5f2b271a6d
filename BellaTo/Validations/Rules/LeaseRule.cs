/*
 * Passes only a string that parses under Constants.DateCulture to a date no earlier than now. Null
 * or unparseable input fails without a message, and a past date sets the lease message. A date
 * without a time parses as midnight, so a lease ending today already counts as past.
 */
using System;
using System.Globalization;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
    public class LeaseRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (value == null)
            {
                return false;
            }

            var isValidDate = DateTime.TryParse(value, Constants.DateCulture, DateTimeStyles.None, out var leaseEndDate);

            if (!isValidDate)
            {
                return false;
            }

            if (leaseEndDate < DateTimeOffset.Now)
            {
                ValidationMessage = Utils.Constants.LeaseValidationMessage;
                return false;
			}

            return true;
		}
    }
}
