/*
 * Xamarin.Forms routing effect resolved through the registered name "BellaTo.TooltipEffect".
 */
using Xamarin.Forms;

namespace BellaTo.Effects
{
    public class ControlTooltipEffect : RoutingEffect
    {
        public ControlTooltipEffect() : base("BellaTo.TooltipEffect")
        {
        }
    }
}
