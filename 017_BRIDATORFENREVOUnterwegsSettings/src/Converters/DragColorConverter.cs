using System;
using System.Globalization;

using Xamarin.Forms;

using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Converters
{
    /// <summary>
    /// This converter is used to set a transparent drag color for the <see cref="Handle"/>.
    /// </summary>
    public class DragColorConverter : IValueConverter
    {
        #region Methods

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value counts as not pressed and gives a transparent colour. A non-bool value
            // throws an InvalidCastException.
            var isPressed = (bool?)value;

            // The light theme picks a different grey resource than the others, so the pressed
            // highlight keeps bridator contrast.
            var theme = Application.Current.RequestedTheme == OSAppTheme.Light ? "TELRARAGrey20" : "TELRARAGrey80";

            return isPressed.GetValueOrDefault() ? (Color)CommonHelper.GetResource(theme) : Color.Transparent;
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is a one-way binding; converting back is not supported.
            throw new NotSupportedException();
        }

        #endregion
    }
}
