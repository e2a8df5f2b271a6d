/*
 * Building categories: Multifamily is 0 and Commercial is 1.
 */
namespace BellaTo.Utils.Enums
{
    public enum BuildingTypeEnum
    {
        Multifamily,
        Commercial
    }
}
