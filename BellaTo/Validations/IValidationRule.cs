/*
 * Validation rule for values of type T. Check returns a bool, and ValidationMessage holds the
 * settable text.
 */
namespace BellaTo.Validations
{
    public interface IValidationRule<T>
    {
        string ValidationMessage { get; set; }
        bool Check(T value);
    }
}
