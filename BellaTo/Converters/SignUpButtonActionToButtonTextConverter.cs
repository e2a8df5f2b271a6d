/*
 * Picks the sign-up button's caption from the action bound to it.
 */
using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The sign-up button's text for the action it runs.
    /// </summary>
    public class SignUpButtonActionToButtonTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only SignUpButtonAction.Continue gives "Continue"; any other action, null or a value
            // of another type gives "Sign up".
            return value is SignUpButtonAction action && action == SignUpButtonAction.Continue ? "Continue" : "Sign up";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
