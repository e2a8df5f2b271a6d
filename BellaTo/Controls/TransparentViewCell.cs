/*
 * Declares a ViewCell subtype that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace BellaTo.Controls
{
    public class TransparentViewCell : ViewCell
    {
        public TransparentViewCell()
        {
        }
    }
}
