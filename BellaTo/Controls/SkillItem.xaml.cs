/*
 * Puts the name passed to the constructor into the label that this layout's XAML defines.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SkillItem: StackLayout
    {
        public SkillItem(string name)
		{
			// Creates the label, so this call has to come before its Text is set.
			InitializeComponent();
			label.Text = name;
        }
    }
}
