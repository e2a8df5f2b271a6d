/*
 * Subclasses the Forms Label without adding members, so it behaves exactly as one.
 */
using Xamarin.Forms;

namespace BellaTo.Controls
{
    public class HyperLinkLabel:Label
    {
        public HyperLinkLabel()
        {
        }
    }
}
