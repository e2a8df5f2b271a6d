/*
 * StreetPattern accepts 2 to 85 letters or digits. Each may be preceded by "(", followed by one of
 * , . ' -, then ")" and one whitespace character.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
	public class StreetRule : IValidationRule<string>
	{
		public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Empty input fails without setting ValidationMessage.
                return false;
            }
            var isValidStreet = Regex.IsMatch(value, Constants.StreetPattern);
            if (!isValidStreet)
            {
                ValidationMessage = Constants.StreetErrorMessage; 
                return false;
            }
            
            return true;
        }
    }
}
