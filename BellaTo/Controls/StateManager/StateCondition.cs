/*
 * Pairs a state value with the view that a StateContainer shows when its State matches that value.
 * Child content written in XAML goes into Content.
 */
using Xamarin.Forms;

namespace BellaTo.Controls.StateManager
{
    [ContentProperty("Content")]
    public class StateCondition : View
    {
        public object State
        {
            get;
            set;
        }

        public View Content
        {
            get;
            set;
        }
    }
}
