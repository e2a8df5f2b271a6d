// Stands in for PanCardView's CarouselView: shows the item at SelectedIndex through ItemTemplate (swiping is the renderer's).
using System.Collections;
using Xamarin.Forms;

namespace PanCardView
{
    /// <summary>
    /// Only the item at SelectedIndex gets a view, created anew from ItemTemplate each time
    /// ItemsSource, SelectedIndex or ItemTemplate is set; three items with SelectedIndex 3 leave
    /// Content null. PanCardView also builds views for the neighbouring items so they can be swiped
    /// in.
    /// </summary>
    public class CarouselView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CarouselView), null,
                propertyChanged: (b, o, n) => ((CarouselView)b).ShowSelected());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselView)b).ShowSelected());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView), null,
                propertyChanged: (b, o, n) => ((CarouselView)b).ShowSelected());

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        void ShowSelected()
        {
            var items = ItemsSource;
            if (ItemTemplate == null || items == null || SelectedIndex < 0 || SelectedIndex >= items.Count)
            {
                Content = null;
                return;
            }
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = items[SelectedIndex];
            Content = view;
        }
    }
}
