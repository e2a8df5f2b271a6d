/*
 * Checks that a moved-in date falls between the resident's birthday and now. Both dates are read
 * as month-first en-US text, whatever the device culture.
 */
using System;
using System.Globalization;
using BellaTo.Utils;
namespace BellaTo.Validations.Rules
{
    public class MovedInRule : IValidationRule<string>
    {
        readonly Func<string> _getBirthday;
        public string ValidationMessage { get; set; }

        public MovedInRule(Func<string> getBirthday)
        {
            // The birthday comes through a delegate, so each check sees the current value rather
            // than the one at construction.
            _getBirthday = getBirthday;
        }

        public bool Check(string value)
        {
            var birthday = _getBirthday.Invoke();

            DateTime parsedBirthday = new DateTime();
            bool movedInParsed = DateTime.TryParse(value, Constants.DateCulture, DateTimeStyles.None, out DateTime parsedMovedDate);

            // A null birthday counts as parsed and leaves parsedBirthday at DateTime's minimum, so
            // only the future-date test applies.
            bool birthdayParsed = birthday == null || DateTime.TryParse(birthday, Constants.DateCulture, DateTimeStyles.None, out parsedBirthday);

            if (!movedInParsed || !birthdayParsed)
            {
                // Unparsable dates pass here and set no message.
                return true;
            }
            else
            {
                if (parsedMovedDate > DateTime.Now || parsedMovedDate < parsedBirthday)
                {
                    ValidationMessage = Constants.MovedInDateValidationMessage;
                    return false;
                }
                return true;
            }
        }
    }
}
