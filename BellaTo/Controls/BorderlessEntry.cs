using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// An entry drawn without the platform's border or underline; the controls that hold it draw
    /// their own underline. The border is removed by the platform renderer.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
