using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Helpers
{
    /// <summary>
    /// Markup extension that joins up to three strings (which may be bound, e.g. to translations)
    /// into one text.
    /// </summary>
    public class StringConcatenateConverter : BindableObject, IMarkupExtension
    {
        public static readonly BindableProperty String1Property = BindableProperty.Create(nameof(String1), typeof(string), typeof(StringConcatenateConverter));

        public static readonly BindableProperty String2Property = BindableProperty.Create(nameof(String2), typeof(string), typeof(StringConcatenateConverter));

        public static readonly BindableProperty String3Property = BindableProperty.Create(nameof(String3), typeof(string), typeof(StringConcatenateConverter));

        /// <summary>
        /// The first part.
        /// </summary>
        public string String1
        {
            get => (string)GetValue(String1Property);
            set => SetValue(String1Property, value);
        }

        /// <summary>
        /// The second part.
        /// </summary>
        public string String2
        {
            get => (string)GetValue(String2Property);
            set => SetValue(String2Property, value);
        }

        /// <summary>
        /// The third part.
        /// </summary>
        public string String3
        {
            get => (string)GetValue(String3Property);
            set => SetValue(String3Property, value);
        }

        /// <summary>
        /// The parts joined in order.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return string.Concat(String1, String2, String3);
        }
    }
}
