using System.Linq;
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
            // Code looks the font names up as strings, so each one's value for this platform is
            // taken out of its OnPlatform here; XAML reads them the same either way.
            foreach (var key in Keys.ToList())
                if (this[key] is OnPlatform<string> fontName)
                    this[key] = (string)fontName;
        }
    }
}
