using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The price of an event shows for any event that is not free.
    /// </summary>
    public class EventPaymentTypeToPriceVisibillityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is EventPaymentType type && type != EventPaymentType.Free;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
