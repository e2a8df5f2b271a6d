/*
 * Validates a password in three ordered steps: too short, too long, then PasswordPattern.
 * IsNewPassword picks the old- or new-password wording of each message.
 */
using System.Text.RegularExpressions;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
    public class PasswordRule : IValidationRule<string>
    {
        public string ValidationMessage { get; set; }
        public bool IsNewPassword { get; set; }

        public bool Check(string value)
        {
            // A null value skips both length tests, because null < 6 and null > 40 are both false.
            // It then fails the pattern below as an empty string.
            if (value?.Length < 6)
            {
                ValidationMessage = IsNewPassword 
                    ? Constants.TooShortNewPasswordErrorMessage 
                    : Constants.TooShortPasswordErrorMessage;
                return false;
            }

            if (value?.Length > 40)
            {
                ValidationMessage = IsNewPassword 
                    ? Constants.TooLongNewPasswordErrorMessage 
                    : Constants.TooLongPasswordErrorMessage;
                return false;
            }

            // This step catches values of valid length that are all whitespace, for example six
            // spaces.
            if (!Regex.IsMatch(value ?? string.Empty, Constants.PasswordPattern))
            {
                ValidationMessage = IsNewPassword 
                    ? Constants.IncorrectNewPasswordErrorMessage 
                    : Constants.IncorrectPasswordErrorMessage;
                return false;
            }

            return true;
        }
    }
}
