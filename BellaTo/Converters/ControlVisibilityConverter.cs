using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Visible when the bound value is set; a text counts as set only when it is not empty.
    /// </summary>
    public class ControlVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return IsSet(value);
        }

        internal static bool IsSet(object value)
        {
            return value is string text ? !string.IsNullOrWhiteSpace(text) : value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
