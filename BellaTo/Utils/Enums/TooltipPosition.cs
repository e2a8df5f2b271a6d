/*
 * Tooltip placement sides. Top is 0, which is the default.
 */
namespace BellaTo.Utils.Enums
{
    public enum TooltipPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
