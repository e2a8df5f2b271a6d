/*
 * Validates a card security code by checking that it is present and at least three characters
 * long, and sets a matching message on failure.
 */
namespace BellaTo.Utils.Validations.Rules
{
    public class CvvRule : BellaTo.Validations.IValidationRule<string>
    {
        public string ValidationMessage { get; set; }
	
        public bool Check(string value) 
        {
            if (string.IsNullOrWhiteSpace(value))
            {
				ValidationMessage = "CVV/CVC is required";
				return false;
			}
                
            // Length is the only test here, so any three or more characters pass.
            if(value.Length < 3)
            {
                ValidationMessage = "CVV/CVC is incorrect";
                return false;
            }

            return true;
        }
    }
}
