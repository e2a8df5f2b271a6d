/*
 * Draws one image per item of a bound collection in a centred horizontal row, and marks the item
 * at Position with a different image. Every bindable property shares the same change callback.
 * That callback throws away all child images and rebuilds the row from the current values, so a
 * change to any one property, including an image name or a size, redraws the whole row.
 */
using System.Collections;
using Xamarin.Forms;

namespace BellaTo.Controls
{
    /// <summary>
    /// A row of page dots under a carousel: one per item of ItemsSource, the one at Position shown
    /// with the SelectedIndicator image and the others with UnselectedIndicator.
    /// </summary>
    public class CarouselIndicators : StackLayout
    {
        /// <summary>
        /// Each dot defaults to 8 by 8 units.
        /// </summary>
        public static readonly BindableProperty IndicatorHeightProperty =
            BindableProperty.Create(nameof(IndicatorHeight), typeof(double), typeof(CarouselIndicators), 8d, propertyChanged: Refresh);

        public static readonly BindableProperty IndicatorWidthProperty =
            BindableProperty.Create(nameof(IndicatorWidth), typeof(double), typeof(CarouselIndicators), 8d, propertyChanged: Refresh);

        public static readonly BindableProperty SelectedIndicatorProperty =
            BindableProperty.Create(nameof(SelectedIndicator), typeof(string), typeof(CarouselIndicators), null, propertyChanged: Refresh);

        public static readonly BindableProperty UnselectedIndicatorProperty =
            BindableProperty.Create(nameof(UnselectedIndicator), typeof(string), typeof(CarouselIndicators), null, propertyChanged: Refresh);

        /// <summary>
        /// Zero-based; a value outside the items' range leaves every dot unselected, so Position 5
        /// with three items shows three unselected images.
        /// </summary>
        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselIndicators), 0, propertyChanged: Refresh);

        /// <summary>
        /// Read only when one of these properties changes, so adding items to or removing them from
        /// the same collection does not redraw the row.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselIndicators), null, propertyChanged: Refresh);

        public double IndicatorHeight
        {
            get => (double)GetValue(IndicatorHeightProperty);
            set => SetValue(IndicatorHeightProperty, value);
        }

        public double IndicatorWidth
        {
            get => (double)GetValue(IndicatorWidthProperty);
            set => SetValue(IndicatorWidthProperty, value);
        }

        public string SelectedIndicator
        {
            get => (string)GetValue(SelectedIndicatorProperty);
            set => SetValue(SelectedIndicatorProperty, value);
        }

        public string UnselectedIndicator
        {
            get => (string)GetValue(UnselectedIndicatorProperty);
            set => SetValue(UnselectedIndicatorProperty, value);
        }

        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public CarouselIndicators()
        {
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.Center;
        }

        /// <summary>
        /// Clears the children first so that repeated calls never stack images; a null source
        /// leaves the row empty.
        /// </summary>
        static void Refresh(BindableObject bindable, object oldValue, object newValue)
        {
            var indicators = (CarouselIndicators)bindable;
            indicators.Children.Clear();
            if (indicators.ItemsSource == null)
                return;

            var index = 0;
            foreach (var item in indicators.ItemsSource)
            {
                // The index is compared before it is incremented, so Position 1 with three items
                // gives unselected, selected, unselected.
                var image = index++ == indicators.Position ? indicators.SelectedIndicator : indicators.UnselectedIndicator;
                // An image is added even when its name is empty, so the dot count still matches
                // the item count.
                indicators.Children.Add(new Image
                {
                    WidthRequest = indicators.IndicatorWidth,
                    HeightRequest = indicators.IndicatorHeight,
                    Source = string.IsNullOrEmpty(image) ? null : ImageSource.FromFile(image)
                });
            }
        }
    }
}
