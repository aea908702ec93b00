using System;
using System.Globalization;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Rounds a double to the number of decimals given as parameter (two when none is given).
    /// </summary>
    public class DoubleToRoundedValueConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not double number)
            {
                return value;
            }

            var decimals = parameter != null ? System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture) : 2;
            return Math.Round(number, decimals);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
