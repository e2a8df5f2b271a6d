using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The lock mark of an event shows only for a private event.
    /// </summary>
    public class EventStatusToVisibillityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is EventPrivateStatus status && status == EventPrivateStatus.Private;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
