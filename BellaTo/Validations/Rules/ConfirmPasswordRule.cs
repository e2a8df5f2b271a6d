/*
 * Fails with the passwords-mismatch message when the value differs from the password the delegate
 * returns at check time. The comparison is ordinal, and two nulls count as equal.
 */
using System;
using BellaTo.Utils;

namespace BellaTo.Validations.Rules
{
	public class ConfirmPasswordRule : IValidationRule<string>
	{
		private Func<string> _getNewPassword;

		public string ValidationMessage { get; set; }

		public ConfirmPasswordRule(Func<string> getNewPassword)
		{
			_getNewPassword = getNewPassword;
		}

		public bool Check(string value)
		{
			if (_getNewPassword.Invoke() != value)
			{
				ValidationMessage = Constants.PasswordsNotMatchErrorMessage;
				return false;
			}

			return true;
		}
	}
}
