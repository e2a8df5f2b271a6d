using System;
using System.Globalization;
using BellaTo.Domain;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// One part of an event's date and time, named by the parameter (an EventDateEnum name):
    /// "Mounth" gives "MAR", "Day" gives "14", "ShortTime" gives "6:00 PM - 7:30 PM" and
    /// "LongTime" gives "Friday, March 14, 6:00 PM - 7:30 PM", in local time.
    /// </summary>
    public class EventToDurationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Event @event) || !Enum.TryParse(parameter?.ToString(), out EventDateEnum part))
                return string.Empty;

            var start = @event.StartTime.ToLocalTime();
            var end = @event.EndTime.ToLocalTime();
            var english = CultureInfo.InvariantCulture;

            switch (part)
            {
                case EventDateEnum.Mounth:
                    return start.ToString("MMM", english).ToUpperInvariant();
                case EventDateEnum.Day:
                    return start.ToString("%d", english);
                case EventDateEnum.ShortTime:
                    return $"{start.ToString("h:mm tt", english)} - {end.ToString("h:mm tt", english)}";
                default:
                    return $"{start.ToString("dddd, MMMM d, h:mm tt", english)} - {end.ToString("h:mm tt", english)}";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
