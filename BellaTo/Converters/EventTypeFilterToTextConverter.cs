using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The message shown when the chosen event type filter leaves nothing to list.
    /// </summary>
    public class EventTypeFilterToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is EventTypeFilterEnum filter && filter == EventTypeFilterEnum.Appointments
                ? "There are no appointments yet"
                : "There are no events yet";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
