using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Title of the email confirmation screen: from the login (the email is not confirmed yet) or
    /// right after signing up.
    /// </summary>
    public class EmailConfirmTitleTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isFromLogin && isFromLogin
                ? "Please confirm your email"
                : "Thank you for signing up!";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
