/*
 * Validates a card expiry written as MM/YY, with exactly five characters, and sets a message on
 * each failure.
 */
using System;

namespace BellaTo.Utils.Validations.Rules
{
    public class ExpireDateRule : BellaTo.Validations.IValidationRule<string>
    {
		public string ValidationMessage { get; set; }

		public bool Check(string value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				ValidationMessage = "Expire Date is required";
				return false;
			}                

			if (value.Length == 5)
			{
				bool isMonthParsed = int.TryParse(value.Substring(0, 2), out int month);
				// Substring(3) takes the year digits. The character at index 2 is not checked, so
				// "05-30" parses the same as "05/30".
				bool isYearParsed = int.TryParse(value.Substring(3), out int year);

				// The month must be 1-12. Only the year is compared with today, read as 2000 plus
				// the two digits.
				if (!isMonthParsed || !isYearParsed || month < 1 || month > 12 || year + 2000 < DateTimeOffset.Now.Year)
				{
					ValidationMessage = "Expire Date is incorrect";
					return false;
				}
			}
			else
			{
				ValidationMessage = "Expire Date is incorrect";
				return false;
			}
			return true;
        }
    }
}
