/*
 * Value converter that returns true when the bound value is null or its text is empty or blank,
 * the opposite of ImagePathToVisibillityConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Visible while there is no image path.
    /// </summary>
    public class InverseImagePathToVisibillityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string is judged by its ToString text.
            return string.IsNullOrWhiteSpace(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
