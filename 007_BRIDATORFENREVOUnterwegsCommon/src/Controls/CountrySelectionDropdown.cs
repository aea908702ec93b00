using System;
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Country chips; a tap on a chip makes it the <see cref="SelectedCountry"/>.
    /// </summary>
    public class CountrySelectionDropdown : ContentView
    {
        public static readonly BindableProperty CountryListProperty = BindableProperty.Create(nameof(CountryList), typeof(IEnumerable), typeof(CountrySelectionDropdown));

        public static readonly BindableProperty SelectedCountryProperty = BindableProperty.Create(nameof(SelectedCountry), typeof(string), typeof(CountrySelectionDropdown), default(string), BindingMode.TwoWay);

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(CountrySelectionDropdown), default(bool), BindingMode.TwoWay);

        /// <summary>
        /// The country list.
        /// </summary>
        public IEnumerable CountryList
        {
            get => (IEnumerable)GetValue(CountryListProperty);
            set => SetValue(CountryListProperty, value);
        }

        /// <summary>
        /// The selected country.
        /// </summary>
        public string SelectedCountry
        {
            get => (string)GetValue(SelectedCountryProperty);
            set => SetValue(SelectedCountryProperty, value);
        }

        /// <summary>
        /// The is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        /// <summary>
        /// Builds one chip per country.
        /// </summary>
        public CountrySelectionDropdown()
        {
            var chips = new StackLayout { Orientation = StackOrientation.Horizontal };
            chips.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(CountryList), source: this));
            BindableLayout.SetItemTemplate(chips, new DataTemplate(() =>
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("."));
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    SelectedCountry = label.BindingContext as string;
                    IsExpanded = false;
                };
                label.GestureRecognizers.Add(tap);
                return label;
            }));
            Content = chips;
        }
    }
}
