/*
 * Adds a bindable header title string to an information box whose layout is defined in compiled
 * XAML, with the property backed by a static BindableProperty.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImportantTrafficMessageBox : InformationBox
    {
        public string HeaderTitle
        {
            get => (string)GetValue(HeaderTitleProperty);
            set
            {
                // Skips writing and change notification when the new title equals the current one.
                if (!string.Equals(HeaderTitle, value))
                {
                    SetValue(HeaderTitleProperty, value);
                    OnPropertyChanged(nameof(HeaderTitle));
                }
            }
        }

        /// <summary>
        /// Registered without a default value, so HeaderTitle reads null until assigned.
        /// </summary>
        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(ImportantTrafficMessageBox));

        public ImportantTrafficMessageBox()
        {
            // Builds the XAML-declared elements.
            InitializeComponent();
        }
    }
}
