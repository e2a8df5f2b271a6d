using System;

namespace BellaTo.Validations.Rules
{
    /// <summary>
    /// Validator to test if object isn't null.
    /// </summary>
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        /// <summary>
        /// Gets or sets the validation message.
        /// </summary>
        /// <value>The validation message.</value>
        public string ValidationMessage { get; set; }

        /// <summary>
        /// Check if the specified object isn't null.
        /// </summary>
        /// <returns><c>true</c> if the specifid object isn't null; otherwise, <c>false</c>.</returns>
        /// <param name="value">Object.</param>
        public bool Check(T value)
        {
            // Strings must contain a character other than whitespace; any other type just has to
            // be non-null.
            if (value is string && value != null)
            {
                return !string.IsNullOrWhiteSpace(value as string);
            }

            return value != null;
        }
    }
}
