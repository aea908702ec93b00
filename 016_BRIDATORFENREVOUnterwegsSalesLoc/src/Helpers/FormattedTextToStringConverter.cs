using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Helpers
{
    /// <summary>
    /// Joins the texts of a <see cref="FormattedString"/>'s spans into one string; anything else gives null.
    /// </summary>
    public class FormattedTextToStringConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is FormattedString formattedString
                ? string.Concat(formattedString.Spans.Select(span => span.Text))
                : null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
