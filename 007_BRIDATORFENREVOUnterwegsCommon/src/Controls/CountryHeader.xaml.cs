using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    ///     Class for CountryHeader
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryHeader
    {
        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public CountryHeader()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the image.
        /// </summary>
        /// <value>The image.</value>
        public string Image
        {
            get => (string) GetValue(ImageProperty);
            set
            {
                // Ordinal comparison skips assigning an identical string, including null over
                // null. Bindings applied from XAML call SetValue directly and never run this
                // setter.
                if (string.Equals(Image, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ImageProperty, value);
                OnPropertyChanged(nameof(Image));
            }
        }

        /// <summary>
        ///     Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get => (string) GetValue(NameProperty);
            set
            {
                if (string.Equals(Name, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(NameProperty, value);
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The XAML binds bridator inner layout to this view itself, so this value feeds the CustomImage
        /// IconSource. It defaults to null, and OneWay means changes flow only into the control.
        /// </summary>
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create(
                nameof(Image),
                typeof(string),
                typeof(CountryHeader), null, BindingMode.OneWay);

        /// <summary>
        /// Feeds the label's Text through the same self-binding. It defaults to null.
        /// </summary>
        public static readonly BindableProperty NameProperty =
            BindableProperty.Create(
                nameof(Name),
                typeof(string),
                typeof(CountryHeader), null, BindingMode.OneWay);

        #endregion
    }
}
