using System;
using System.Globalization;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Text read aloud for a road row: the road's name and its number of warnings.
    /// </summary>
    public class RoadAccessibilityTextConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not IStreetNavGroupedList road)
            {
                return null;
            }

            return $"{road.Road?.RoadLongTxt}, {road.WarningAmount} {TranslationHelper.GetResource(TranslationKeys.AccessibilityWarnings)}";
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
