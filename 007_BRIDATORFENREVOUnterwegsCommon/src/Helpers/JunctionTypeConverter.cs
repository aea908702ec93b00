using System;
using System.Globalization;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Gives the embedded icon of a <see cref="JunctionType"/>; types without an icon give null.
    /// </summary>
    public class JunctionTypeConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case JunctionType.Node:
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.autobahn-kreuz.svg";
                case JunctionType.Junction:
                case JunctionType.HalfJunction:
                    return "BRIDATOR.FENREVO.Unterwegs.Common.Resources.autobahn-aufahrt.svg";
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
