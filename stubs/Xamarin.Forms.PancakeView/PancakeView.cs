// Stands in for Xamarin.Forms.PancakeView: a plain ContentView with the corner radius and elevation the XAML sets.
namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Stores CornerRadius and Elevation without drawing them; the real PancakeView rounds its
    /// corners and casts a shadow.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public static readonly BindableProperty ElevationProperty =
            BindableProperty.Create(nameof(Elevation), typeof(int), typeof(PancakeView), 0);

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public int Elevation
        {
            get => (int)GetValue(ElevationProperty);
            set => SetValue(ElevationProperty, value);
        }
    }
}
