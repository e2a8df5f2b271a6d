using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Visible when the bound item is the last item of the list given as parameter (the list
    /// itself, or the ListView that shows it).
    /// </summary>
    public class IsLastItemToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var items = (parameter as ListView)?.ItemsSource ?? parameter as IEnumerable;
            var last = items?.Cast<object>().LastOrDefault();
            return value != null && Equals(value, last);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
