/*
 * ListView subclass that adds no members or behavior beyond an empty constructor.
 */
using Xamarin.Forms;

namespace BellaTo.Controls
{
    public class ListViewWithTableGroup : ListView
    {

        public ListViewWithTableGroup()
        {
        }
    }
}
