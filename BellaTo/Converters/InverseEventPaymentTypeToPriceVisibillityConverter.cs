using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The "Free" mark of an event shows only for a free event, in place of the price.
    /// </summary>
    public class InverseEventPaymentTypeToPriceVisibillityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is EventPaymentType type) || type == EventPaymentType.Free;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
