using BellaTo.Global.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BellaTo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GlobalResources : ResourceDictionary
    {
        /// <summary>
        /// Loads the styles, colours and fonts declared in the paired XAML file; keys there are
        /// looked up by StaticResource elsewhere.
        /// </summary>
        public GlobalResources()
        {
            InitializeComponent();
        }
    }
}
