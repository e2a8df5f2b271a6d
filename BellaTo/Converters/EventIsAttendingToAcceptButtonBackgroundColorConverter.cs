using System;
using System.Globalization;
using BellaTo.Utils;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The attend button is filled with the app colour once the user attends, white before.
    /// </summary>
    public class EventIsAttendingToAcceptButtonBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isAttending && isAttending ? Config.AppColor : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
