using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The attend button's text. The parameter is the event's "Free" label: while it shows, the
    /// event is free and is attended; otherwise a place is reserved.
    /// </summary>
    public class EventIsAttendingToAttendButtonTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isAttending = value is bool b && b;
            var isFree = !(parameter is VisualElement freeLabel) || freeLabel.IsVisible;

            if (isFree)
                return isAttending ? "Attending" : "Attend";

            return isAttending ? "Reserved" : "Reserve";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
