using System;
using System.Globalization;
using BellaTo.Utils.Enums;
using Xamarin.Forms;

namespace BellaTo.Converters
{
    /// <summary>
    /// The icon of the gender given as parameter: its "_active" image when it is the chosen
    /// gender, its plain image otherwise.
    /// </summary>
    public class GenderToImageSourceConverter : IValueConverter
    {
        public string FemaleImageName { get; set; }

        public string MaleImageName { get; set; }

        public string OtherImageName { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(parameter is Gender gender))
                return null;

            var name = gender == Gender.Female ? FemaleImageName
                : gender == Gender.Male ? MaleImageName
                : OtherImageName;

            return ImageSource.FromFile(Equals(value, parameter) ? name + "_active" : name);
        }

        /// <summary>
        /// The picker's image properties bind two-way by default: an image never changes the
        /// selection.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
