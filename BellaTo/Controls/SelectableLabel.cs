using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// Subclasses Editor so the text can be selected and copied; the document does not show any
    /// read-only behaviour being set here.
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
