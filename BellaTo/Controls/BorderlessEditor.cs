using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// An editor drawn without the platform's border or underline. The border is removed by the
    /// platform renderer.
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
