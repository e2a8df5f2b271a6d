/*
 * Email check for optional fields: null or empty passes, and anything else must match
 * Constants.EmailPattern. ValidationMessage is never set.
 */
using System.Text.RegularExpressions;

namespace BellaTo.Utils.Validations.Rules
{
    public class EmailRule : BellaTo.Validations.IValidationRule<string>
    {
		public string ValidationMessage { get; set; }

		public bool Check(string value)
		{
			return string.IsNullOrEmpty(value)
				|| Regex.IsMatch(value, Constants.EmailPattern);
        }
    }
}
