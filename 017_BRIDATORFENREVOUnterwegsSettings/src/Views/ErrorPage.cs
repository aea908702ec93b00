using System;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
    /// <summary>
    /// Shown instead of a page that failed to build; it displays the error's message.
    /// </summary>
    public class ErrorPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorPage"/> class.
        /// </summary>
        /// <param name="exception">The error that stopped the page.</param>
        public ErrorPage(Exception exception)
        {
            Content = new Label { Text = exception.Message };
        }
    }
}
