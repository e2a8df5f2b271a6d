/*
 * Sign-up button actions: SignUp is 0 and Continue is 1.
 */
namespace BellaTo.Utils.Enums
{
    public enum SignUpButtonAction
    {
        SignUp,
        Continue
    }
}
