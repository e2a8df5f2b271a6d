using System;
using System.Globalization;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// Base of the converters that colour one choice of a picker: the active colour when the bound
    /// value is the choice given as parameter, the inactive colour otherwise.
    /// </summary>
    public abstract class SelectionToColorConverter : IValueConverter
    {
        public Color ActiveBackgroundColor { get; set; }

        public Color InactiveBackgroundColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter) ? ActiveBackgroundColor : InactiveBackgroundColor;
        }

        /// <summary>
        /// The pickers' colour properties bind two-way by default: a colour never changes the
        /// selection.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
