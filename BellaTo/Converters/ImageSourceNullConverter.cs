using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Turns an image path into an image source; a missing path gives the image named by the
    /// parameter instead (a placeholder such as "empty" or "ProfilePhoto").
    /// </summary>
    public class ImageSourceNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImageSource source)
                return source;

            var path = value as string;
            if (string.IsNullOrWhiteSpace(path))
                path = parameter as string;

            return string.IsNullOrWhiteSpace(path) ? null : (ImageSource)path;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
