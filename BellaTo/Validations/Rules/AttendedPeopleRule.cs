/*
 * Passes when the value is not an integer, or when it is at least the count the delegate returns,
 * which is read anew on each check. For example, with a count of 3, "2" fails and "3" passes. No
 * message is ever set.
 */
using System;

namespace BellaTo.Validations.Rules
{
	public class AttendedPeopleRule : IValidationRule<string>
	{
		private Func<int> _getPresentPeople;

		public string ValidationMessage { get; set; }

		public AttendedPeopleRule(Func<int> getPresentPeople)
		{
			_getPresentPeople = getPresentPeople;			
		}

		public bool Check(string value)
		{
			var present = _getPresentPeople.Invoke();

			if (!int.TryParse(value, out int attended))
			{
				return true;
			}

			if (attended < present)
			{
				return false;
			}

			return true;
		}
	}
}
