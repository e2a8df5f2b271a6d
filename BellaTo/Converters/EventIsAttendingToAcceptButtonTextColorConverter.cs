using System;
using System.Globalization;
using BellaTo.Utils;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The attend button's text is white on the filled button of an attended event, in the app
    /// colour before.
    /// </summary>
    public class EventIsAttendingToAcceptButtonTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isAttending && isAttending ? Color.White : Config.AppColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
