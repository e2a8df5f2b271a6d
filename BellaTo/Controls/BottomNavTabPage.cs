using System;
using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// Tabbed page with its tabs at the bottom that also tells when the selected tab is tapped
    /// again.
    /// </summary>
    public class BottomNavTabPage : TabbedPage
    {
        public event EventHandler TabReselected;

        /// <summary>
        /// Called by the platform when the user taps the tab that is already selected.
        /// </summary>
        public void SendTabReselected()
        {
            TabReselected?.Invoke(this, EventArgs.Empty);
        }
    }
}
