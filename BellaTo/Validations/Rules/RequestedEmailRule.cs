/*
 * Required-email check: unlike EmailRule, null or empty fails, because it is matched against
 * EmailPattern as an empty string.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
    public class RequestedEmailRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }

        public bool Check(string value)
        {
            return Regex.IsMatch(value ?? string.Empty, Constants.EmailPattern);
        }
    }
}
