using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public class DataLoadingCard : ContentView
    {
        public static readonly BindableProperty LoadingTextProperty = BindableProperty.Create("LoadingText", typeof(string), typeof(DataLoadingCard), default(string), BindingMode.TwoWay, null, null, null, null, null);

        public string LoadingText
        {
            get { return (string)GetValue(LoadingTextProperty); }
            set
            {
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

        /// <summary>
        /// The class is not partial, so it loads bridator XAML at runtime with LoadFromXaml rather than
        /// a generated method. Nothing here passes LoadingText to a child view.
        /// </summary>
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(DataLoadingCard));
        }
    }
}
