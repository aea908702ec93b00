/*
 * Extends TabbedPage with three bindable values: a sequence of icon strings and the text colors
 * for selected and unselected tabs. The class only stores them in its BindableProperty store and
 * raises change notifications; nothing here applies them to the tabs, so any visual effect depends
 * on code that reads these properties. Both colors default to white and Icons to null.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomTabbedPage : TabbedPage
    {
        public static readonly BindableProperty IconsProperty = BindableProperty.Create("Icons", typeof(IEnumerable<string>), typeof(CustomTabbedPage), default(IEnumerable<string>), BindingMode.TwoWay, null, null, null, null, null);
        public static readonly BindableProperty SelectedTextColorProperty = BindableProperty.Create("SelectedTextColor", typeof(Color), typeof(CustomTabbedPage), Color.White, BindingMode.TwoWay, null, null, null, null, null);
        public static readonly BindableProperty UnselectedTextColorProperty = BindableProperty.Create("UnselectedTextColor", typeof(Color), typeof(CustomTabbedPage), Color.White, BindingMode.TwoWay, null, null, null, null, null);

        public CustomTabbedPage()
        {
            InitializeComponent();
        }

        public IEnumerable<string> Icons
        {
            get { return (IEnumerable<string>)GetValue(IconsProperty); }
            set
            {
                // The comparison is by reference: a new sequence with the same strings counts as a
                // change, while items added to the same collection in place never pass through
                // this setter.
                if (Icons == value)
                    return;

                SetValue(IconsProperty, value);
                OnPropertyChanged();
            }
        }

        public Color SelectedTextColor
        {
            get { return (Color)GetValue(SelectedTextColorProperty); }
            set
            {
                if (SelectedTextColor == value)
                    return;

                SetValue(SelectedTextColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color UnselectedTextColor
        {
            get { return (Color)GetValue(UnselectedTextColorProperty); }
            set
            {
                if (UnselectedTextColor == value)
                    return;

                SetValue(UnselectedTextColorProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
