/*
 * Picks the sign-up button's background colour from the button's current action, for a one-way
 * binding.
 */
using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The sign-up button's background: white for "Sign up", transparent (outlined) for
    /// "Continue".
    /// </summary>
    public class SignUpButtonActionToButtonBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Continue gives transparent. Sign up, null or any value that is not a
            // SignUpButtonAction all give white, so the button shows filled unless it is
            // explicitly in the Continue state.
            return value is SignUpButtonAction action && action == SignUpButtonAction.Continue ? Color.Transparent : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
