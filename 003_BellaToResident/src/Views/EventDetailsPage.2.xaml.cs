namespace BellaTo.Resident.Views
{
    using FFImageLoading.Forms;
    using FFImageLoading.Transformations;
    using Xamarin.Forms;

    public partial class EventDetailsPage : ContentPage
    {
        private DataTemplate CreateInterestedTemplate()
        {
            // Each call of the factory builds fresh views, so one cell's bindings are never shared
            // with another.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 40,
                    HeightRequest = 40
                };

                var photo = new CachedImage
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("profile_photo_small"),
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("profile_photo_small")
                };
                // A null or missing ImagePath is routed through the converter with
                // "profile_photo_small" as its parameter, matching both placeholders.
                photo.SetBinding(CachedImage.SourceProperty, new Binding("ImagePath", converter: (IValueConverter)FindResource("ImageSourceNullConverter"), converterParameter: "profile_photo_small"));
                photo.Transformations.Add(new CircleTransformation());
                grid.Children.Add(photo);

                // The 18-unit badge is aligned to the bottom-right of the 40-unit cell and
                // overlaps the corner of the 30-unit photo, since both share one grid cell.
                var interestedBadge = new Image
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = 18,
                    HeightRequest = 18,
                    Margin = new Thickness(5, 5, 0, 0)
                };
                // Which image shows comes from the converter, driven by the IsChoosen value of
                // each reply.
                interestedBadge.SetBinding(Image.SourceProperty, new Binding("IsChoosen", converter: (IValueConverter)FindResource("IsInterestedToImageSourceConverter")));
                grid.Children.Add(interestedBadge);

                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Template used when nobody has replied yet.
        /// </summary>
        private DataTemplate CreateNoInterestedTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    Text = "Be First To RSVP!",
                    TextColor = (Color)FindResource("UnselectedItemColor"),
                    FontSize = 12,
                    FontFamily = (string)FindResource("Medium")
                };

                var stack = new StackLayout();
                stack.Children.Add(label);

                return new ViewCell { View = stack };
            });
        }

        /// <summary>
        /// Looks the key up in the page's own resources first, so a page-level entry overrides the
        /// application-wide one of the same key. The fallback indexer throws if the application
        /// lacks the key too.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
