using System;
using System.Globalization;
using BellaTo.Utils;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// An event shared from another building of the group shows its building's name: visible when
    /// the event's building is not the user's own (Settings.BuildingId).
    /// </summary>
    public class IsSharedEventToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var buildingId = value as string;
            return !string.IsNullOrEmpty(buildingId) && buildingId != Settings.BuildingId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
