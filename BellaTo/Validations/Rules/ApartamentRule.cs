/*
 * Accepts a non-empty string that matches Constants.ApartamentPattern. An empty or null value
 * fails without setting ValidationMessage, while a pattern mismatch sets the apartment error
 * message.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
    public class ApartamentRule : IValidationRule<string>
	{
		public string ValidationMessage { get; set; }

		public bool Check(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return false;
			}

			if (!Regex.IsMatch(value, Constants.ApartamentPattern))
			{
				ValidationMessage = Constants.ApartmentErrorMessage;
				return false;
			}

			return true;
		}
	}
}
