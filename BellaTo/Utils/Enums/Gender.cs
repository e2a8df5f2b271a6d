/*
 * Gender choices. Female is 0, so default(Gender) is Female, not None.
 */
namespace BellaTo.Utils.Enums
{
    public enum Gender
    {
        Female,
        Male,
        Other,
        None
    }
}
