/*
 * Fails when the value, with null taken as an empty string, does not match
 * Constants.IntegerPattern. It sets no message.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
	public class IntegerRule : IValidationRule<string>
	{
		public string ValidationMessage { get; set; }

		public bool Check(string value)
		{
			if (!Regex.IsMatch(value ?? string.Empty, Constants.IntegerPattern))
            {
				return false;
			}

			return true;
		}
	}
}
