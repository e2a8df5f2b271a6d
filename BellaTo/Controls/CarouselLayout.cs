using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// Horizontally paged layout; SelectedIndex is the page shown and SelectedItem its item. A tab
    /// bar follows both through PropertyChanged.
    /// </summary>
    public class CarouselLayout : ScrollView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselLayout), 0, BindingMode.TwoWay);

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(CarouselLayout), null, BindingMode.TwoWay);

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public CarouselLayout()
        {
            Orientation = ScrollOrientation.Horizontal;
        }
    }
}
