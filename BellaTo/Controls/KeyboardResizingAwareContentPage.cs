/*
 * Content page subclass whose only addition is a public flag, CancelsTouchesInView, initialized
 * true.
 */
using Xamarin.Forms;

namespace BellaTo.Controls
{
    public class KeyboardResizingAwareContentPage : ContentPage
    {
        public bool CancelsTouchesInView = true;

        public KeyboardResizingAwareContentPage()
        {
        }
    }
}
