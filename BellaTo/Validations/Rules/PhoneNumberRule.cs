/*
 * Checks a phone number of 10 to 15 digits, with an optional leading plus, against
 * PhoneNumberPattern.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
    public class PhoneNumberRule : IValidationRule<string>
	{
		public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Empty input fails without setting ValidationMessage, so any earlier message
                // stays.
                return false;
            }
          
            if (value?.StartsWith("+") == false)
			{
				// Only the local copy gets the plus; the caller's string is unchanged.
				value = "+" + value;
			}

			var isValidNumber = Regex.IsMatch(value, Constants.PhoneNumberPattern);
			if (!isValidNumber)
			{
				ValidationMessage = Constants.PhoneNumbeErrorMessage;
				return false;
			}
			return true;
        }
    }
}
