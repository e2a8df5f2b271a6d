/*
 * Turns a bound value into a visibility flag that is true only when it yields at least one item.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Visible when the bound list holds at least one item.
    /// </summary>
    public class ListVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return HasItems(value);
        }

        internal static bool HasItems(object value)
        {
            // Reads just the first item, so no list is walked in full; null or a value that is not
            // IEnumerable gives false.
            return value is IEnumerable list && list.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
