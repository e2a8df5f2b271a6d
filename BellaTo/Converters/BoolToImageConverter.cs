using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// A check box image: filled when the bound value is true, empty otherwise.
    /// </summary>
    public class BoolToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageSource.FromFile(value is bool isChecked && isChecked ? "checkbox_fill" : "checkbox");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
