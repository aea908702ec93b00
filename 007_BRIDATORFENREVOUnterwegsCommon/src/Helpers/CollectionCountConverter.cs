/*
 * Binding converter that reports how many items a collection holds, giving 0 for null; converting
 * back returns the incoming value unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Xamarin.CommunityToolkit.Converters;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    public class CollectionCountConverter : Xamarin.Forms.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null)
                {
                    return 0;
                }

                // Count() uses the collection's own count when it implements ICollection<object>
                // and otherwise enumerates every item.
                return ((IEnumerable<object>)value).Count();
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value;
            }
        }
}
