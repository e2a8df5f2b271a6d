using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// Subclasses Editor so the text can be selected and copied; no read-only behaviour is set
    /// here.
    /// </summary>
    public class SelectableLabel: Editor
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectableLabel()
        {
        }
    }
}
