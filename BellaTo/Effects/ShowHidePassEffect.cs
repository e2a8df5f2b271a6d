using Xamarin.Forms;

namespace BellaTo.Effects
{
    /// <summary>
    /// Masks a password entry and adds the show/hide button; the platform effect does the work.
    /// Name must equal the platform effect's resolution group plus export id.
    /// </summary>
    public class ShowHidePassEffect : RoutingEffect
    {
        public ShowHidePassEffect() : base("BellaTo.ShowHidePassEffect")
        {
        }
    }
}
