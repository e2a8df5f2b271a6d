/*
 * Carries a settable IsValid flag for validation state.
 */
namespace BellaTo.Validations
{
    public interface IValidity
    {
        bool IsValid { get; set; }
    }
}
