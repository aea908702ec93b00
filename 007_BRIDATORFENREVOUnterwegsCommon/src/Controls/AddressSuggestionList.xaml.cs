/*
 * Shows one of two location lists in a grid: the suggestion list, or, when it has no items and the
 * last-used list has some, the last-used list under a heading label. A change to either list
 * property reaches OnPropertyChanged, which rebuilds the grid rows, the visibility, the item
 * template and the items source in UpdateComponentState. Each row is a ListItem built in code
 * whose click command binds to this control's ItemClickCommand and passes the row's own
 * LocationModel.
 */
using System.Collections.Generic;
using System.Linq;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Shows address suggestions or, when there are none, the last used addresses.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressSuggestionList : ContentView
    {
        #region Properties
        
        /// <summary>
        /// The default mode is TwoWay. A value set through a binding or through the setter raises
        /// OnPropertyChanged under this property's name, which rebuilds the layout.
        /// </summary>
        public static readonly BindableProperty LocationEnumerableProperty = BindableProperty.Create(
            nameof(LocationEnumerable), typeof(IEnumerable<LocationModel>), typeof(AddressSuggestionList),
            defaultBindingMode: BindingMode.TwoWay);

        public IEnumerable<LocationModel> LocationEnumerable
        {
            get => (IEnumerable<LocationModel>) GetValue(LocationEnumerableProperty);
            set
            {
                // For collections that don't override Equals this is a reference check, so
                // assigning the same instance again after changing its contents doesn't refresh
                // the list through this setter.
                if (Equals(LocationEnumerable, value))
                    return;

                SetValue(LocationEnumerableProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty LastLocationEnumerableProperty = BindableProperty.Create(
            nameof(LastLocationEnumerable), typeof(IEnumerable<LocationModel>), typeof(AddressSuggestionList),
            defaultBindingMode: BindingMode.TwoWay);

        public IEnumerable<LocationModel> LastLocationEnumerable
        {
            get => (IEnumerable<LocationModel>) GetValue(LastLocationEnumerableProperty);
            set
            {
                if (Equals(LastLocationEnumerable, value))
                    return;

                SetValue(LastLocationEnumerableProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty ItemClickCommandProperty = BindableProperty.Create(
            nameof(ItemClickCommand), typeof(DelegateCommand<LocationModel>), typeof(AddressSuggestionList),
            defaultBindingMode: BindingMode.TwoWay);

        public DelegateCommand<LocationModel> ItemClickCommand
        {
            get => (DelegateCommand<LocationModel>) GetValue(ItemClickCommandProperty);
            set
            {
                if (Equals(ItemClickCommand, value))
                    return;

                SetValue(ItemClickCommandProperty, value);
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructor

        public AddressSuggestionList()
        {
            InitializeComponent();
        }

        #endregion

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only the two list properties rebuild the layout. A new ItemClickCommand needs no
            // rebuild because every row binds to it directly.
            if (propertyName == LocationEnumerableProperty.PropertyName ||
                propertyName == LastLocationEnumerableProperty.PropertyName)
                UpdateComponentState();
        }

        private void UpdateComponentState()
        {
            // Example: suggestions null or empty and two last-used items picks this branch. A null
            // last-used list counts as empty through the ?? false.
            if (LocationEnumerable.IsEmptyOrNull() && (LastLocationEnumerable?.Any() ?? false))
            {
                // Row 0 has a fixed height of 36 for the heading, and row 1 takes the remaining
                // height for the items.
                _grid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = 36},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                };
                
                Grid.SetRow(_lastLocationLabel, 0);
                Grid.SetRow(_collection, 1);

                _lastLocationLabel.IsVisible = true;
                _collection.IsVisible = true;
                
                BindableLayout.SetItemTemplate(_collection, GetListItemTemplate(true));
                BindableLayout.SetItemsSource(_collection, LastLocationEnumerable);
            }
            else if (LocationEnumerable?.Any() ?? false)
            {
                // A single star row lets the container fill the grid while the heading label is
                // hidden.
                _grid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                };
                
                Grid.SetRow(_collection, 0);
                
                _lastLocationLabel.IsVisible = false;
                _collection.IsVisible = true;
                
                BindableLayout.SetItemTemplate(_collection, GetListItemTemplate(false));
                BindableLayout.SetItemsSource(_collection, LocationEnumerable);
            }
            else
            {
                // With no items in either list, the rows, template and items source keep their
                // previous values and are only hidden.
                _lastLocationLabel.IsVisible = false;
                _collection.IsVisible = false;
            }
        }

        /// <summary>
        /// This replaces the XAML template so each branch can pick bridator own style. The style is
        /// fixed when the template is built, so switching branches needs a new template.
        /// </summary>
        private DataTemplate GetListItemTemplate(bool isLastLocationStyle) =>
            new DataTemplate(() =>
            {
                // The factory runs once per item, so each row gets its own ListItem with the style
                // chosen for the branch.
                var view = new ListItem
                {
                    Style = isLastLocationStyle
                        ? (Style) CommonHelper.GetResource(nameof(Styles.ListItemLastAddress))
                        : (Style) CommonHelper.GetResource(nameof(Styles.ListItemAutocomplete))
                };
                // These paths resolve against each row's LocationModel binding context: "Address"
                // gives the text, and "." passes the whole item as the click parameter.
                view.SetBinding(ListItem.TextProperty, "Address");
                view.SetBinding(ListItem.ClickCommandParameterProperty, ".");
                // The binding targets this control rather than the item, so each row calls the
                // host's current command with bridator LocationModel.
                view.SetBinding(ListItem.ClickCommandProperty,
                    new Binding(nameof(ItemClickCommand), source: this));

                return view;
            });
    }
}
