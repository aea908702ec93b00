/*
 * Exposes a bindable LoadingText string on a card view whose layout comes from its XAML part; the
 * setter stores it and raises a change notification only when the text differs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public partial class DataLoadingCard : ContentView
    {
        public static readonly BindableProperty LoadingTextProperty = BindableProperty.Create("LoadingText", typeof(string), typeof(DataLoadingCard), default(string), BindingMode.TwoWay, null, null, null, null, null);

        public string LoadingText
        {
            get { return (string)GetValue(LoadingTextProperty); }
            set
            {
                // String equality compares contents, so an equal string from a new instance is
                // ignored.
                if (LoadingText == value)
                    return;

                SetValue(LoadingTextProperty, value);
                OnPropertyChanged();
            }
        }

        public DataLoadingCard()
        {
            InitializeComponent();
        }
    }
}
