/*
 * Allows leading spaces, then a letter, then up to 59 listed characters. Null fails, and the whole
 * value, spaces included, must be at most 60 long.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
	public class NameRule : IValidationRule<string>
	{
		public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            var isCorrectValue = Regex.IsMatch(value ?? string.Empty, Constants.NamePattern);
            var isLengthAtMost60 = value?.Length <= 60;
            return isCorrectValue && isLengthAtMost60;
        }
    }
}
