/*
 * Turns a DateTime or DateTimeOffset into a short relative age by comparing it with the current
 * time, trying minute, hour and day thresholds in order; any other value gives an empty text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Shows a creation date as the time passed since then ("5 minutes ago"); after a week the
    /// date itself is shown.
    /// </summary>
    public class DateTimeToElapsedTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTimeOffset date;
            if (value is DateTimeOffset offset)
                date = offset;
            else if (value is DateTime dateTime)
                date = dateTime;
            else
                return string.Empty;

            // Counts are truncated, so 90 minutes gives "1 hour ago" and 47 hours gives "1 day
            // ago"; a future date has a negative elapsed time and shows as "Just now".
            var elapsed = DateTimeOffset.Now - date;
            if (elapsed.TotalMinutes < 1)
                return "Just now";
            if (elapsed.TotalHours < 1)
                return Ago((int)elapsed.TotalMinutes, "minute");
            if (elapsed.TotalDays < 1)
                return Ago((int)elapsed.TotalHours, "hour");
            if (elapsed.TotalDays < 7)
                return Ago((int)elapsed.TotalDays, "day");

            // Seven days or more shows the local date with invariant English month abbreviations.
            return date.ToLocalTime().ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
        }

        static string Ago(int count, string unit)
        {
            return count == 1 ? $"1 {unit} ago" : $"{count} {unit}s ago";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
