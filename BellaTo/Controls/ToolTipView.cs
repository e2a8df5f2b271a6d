/*
 * An empty View subclass with no properties or behaviour of its own.
 */
using Xamarin.Forms;

namespace BellaTo.Controls
{
    public class ToolTipView: View
    {
        public ToolTipView()
        {
        }
    }
}
