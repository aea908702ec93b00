/*
 * Turns a collection of filter items into a panel of toggle buttons. The items are grouped by
 * category, and each group gets an optional header label and a wrapping row of buttons. It also
 * connects the confirm, cancel and reset commands to the _confirm, _cancel and _reset elements.
 * Every reaction to a property change happens in the OnPropertyChanged override. Items that share
 * a SelectionGroup behave like radio buttons, and selecting one rebuilds the whole panel. Items
 * without a SelectionGroup either toggle their own model or raise Clicked.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public partial class FilterView : ContentView
    {
        /// <summary>
        /// Defaults: IsCategoryVisible and IsSelectable start true and IsResetButtonVisible starts
        /// false, so the reset button stays hidden until it is enabled. Filter is the only two-way
        /// property; the command properties start null.
        /// </summary>
        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(FilterView), default(object), BindingMode.OneWay);
        public static readonly BindableProperty ConfirmCommandProperty = BindableProperty.Create(nameof(ConfirmCommand), typeof(ICommand), typeof(FilterView), default(object), BindingMode.OneWay);
        public static readonly BindableProperty FilterProperty = BindableProperty.Create(nameof(Filter), typeof(ObservableCollection<FilterItemModel>), typeof(FilterView), default(object), BindingMode.TwoWay);
        public static readonly BindableProperty IsCategoryVisibleProperty = BindableProperty.Create(nameof(IsCategoryVisible), typeof(bool), typeof(FilterView), true, BindingMode.OneWay);
        public static readonly BindableProperty IsResetButtonVisibleProperty = BindableProperty.Create(nameof(IsResetButtonVisible), typeof(bool), typeof(FilterView), false, BindingMode.OneWay);
        public static readonly BindableProperty IsSelectableProperty = BindableProperty.Create(nameof(IsSelectable), typeof(bool), typeof(FilterView), true, BindingMode.OneWay);
        public static readonly BindableProperty ResetCommandProperty = BindableProperty.Create(nameof(ResetCommand), typeof(ICommand), typeof(FilterView), default(object), BindingMode.OneWay);
        public static readonly BindableProperty SelectCommandProperty = BindableProperty.Create(nameof(SelectCommand), typeof(ICommand), typeof(FilterView), default(object), BindingMode.OneWay);

        /// <summary>
        /// Each recognizer is created lazily the first time its command property is handled and is
        /// added to its element only once. Later command changes only replace its Command.
        /// </summary>
        private TapGestureRecognizer _confirmTap;
        private TapGestureRecognizer _cancelTap;

        public FilterView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only buttons for items without a SelectionGroup raise this event, and only when it
        /// already had handlers when the panel was last built.
        /// </summary>
        public event EventHandler<FilterEventArgs> Clicked;

        /// <summary>
        /// All the CLR setters share one pattern: they skip equal values, store the value, then
        /// notify. A XAML binding writes through SetValue and does not go through this setter, so
        /// the OnPropertyChanged switch is where changes must be handled.
        /// </summary>
        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set
            {
                if (Equals(CancelCommand, value)) return;

                SetValue(CancelCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand ConfirmCommand
        {
            get => (ICommand)GetValue(ConfirmCommandProperty);
            set
            {
                if (Equals(ConfirmCommand, value)) return;

                SetValue(ConfirmCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ObservableCollection<FilterItemModel> Filter
        {
            get => (ObservableCollection<FilterItemModel>)GetValue(FilterProperty);
            set
            {
                if (Equals(Filter, value)) return;

                SetValue(FilterProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsCategoryVisible
        {
            get => (bool)GetValue(IsCategoryVisibleProperty);
            set
            {
                if (IsCategoryVisible == value) return;

                SetValue(IsCategoryVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsResetButtonVisible
        {
            get => (bool)GetValue(IsResetButtonVisibleProperty);
            set
            {
                if (IsResetButtonVisible == value) return;

                SetValue(IsResetButtonVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsSelectable
        {
            get => (bool)GetValue(IsSelectableProperty);
            set
            {
                if (IsSelectable == value) return;

                SetValue(IsSelectableProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand ResetCommand
        {
            get => (ICommand)GetValue(ResetCommandProperty);
            set
            {
                if (Equals(ResetCommand, value)) return;

                SetValue(ResetCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand SelectCommand
        {
            get => (ICommand)GetValue(SelectCommandProperty);
            set
            {
                if (Equals(SelectCommand, value)) return;

                SetValue(SelectCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The switch handles only some properties. Changing IsCategoryVisible or IsSelectable has
        /// no case here, so either one takes effect only at the next Filter rebuild.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(ConfirmCommand):
                    // The null check keeps this safe if the notification arrives more than once
                    // for the same value. No second recognizer is ever attached.
                    if (_confirmTap == null)
                    {
                        _confirmTap = new TapGestureRecognizer();
                        _confirm.GestureRecognizers.Add(_confirmTap);
                    }
                    _confirmTap.Command = ConfirmCommand;
                    break;

                case nameof(CancelCommand):
                    if (_cancelTap == null)
                    {
                        _cancelTap = new TapGestureRecognizer();
                        _cancel.GestureRecognizers.Add(_cancelTap);
                    }
                    _cancelTap.Command = CancelCommand;
                    break;

                // A null ResetCommand matches no case, so _reset keeps whatever command it had
                // before.
                case nameof(ResetCommand) when ResetCommand != null:
                    _reset.Command = ResetCommand;
                    break;

                case nameof(IsResetButtonVisible):
                    _reset.IsVisible = IsResetButtonVisible;
                    break;

                // With a null Filter nothing happens and the panel keeps its current children.
                case nameof(Filter) when Filter != null:

                    //group by category
                    IEnumerable<IGrouping<string, FilterItemModel>> categoryGroups = Filter.GroupBy(x => x.Category);

                    // If Filter is empty, Children is not cleared and the buttons from the
                    // previous build stay on screen.
                    if (categoryGroups.Any())
                    {
                        _filterMainStackLayout.Children.Clear();
                        foreach (IGrouping<string, FilterItemModel> group in categoryGroups)
                        {
                            //add category label
                            if (IsCategoryVisible)
                            {
                                // The 20-unit top margin separates each category from the row of
                                // buttons above it. Group.Key is used as a translation key, not as
                                // display text.
                                Label categoryLabel = new()
                                {
                                    Margin = new Thickness(0, 20, 0, 0),
                                    Style = (Style)CommonHelper.GetResource("Label9"),
                                    Text = TranslationHelper.GetResource(group.Key)
                                };

                                // Putting the header in the accessibility tree with a header help
                                // text lets screen readers announce it as a section heading.
                                AutomationProperties.SetIsInAccessibleTree(categoryLabel, true);
                                AutomationProperties.SetHelpText(categoryLabel, TranslationHelper.GetResource(TranslationKeys.AccessibilityHeader));

                                _filterMainStackLayout.Children.Add(categoryLabel);
                            }

                            //add filterItems
                            FlexLayout flexLayout = new FlexLayout()
                            {
                                Direction = FlexDirection.Row,
                                Wrap = FlexWrap.Wrap
                            };
                            foreach (FilterItemModel filterItem in group)
                            {
                                // The text falls back to ItemLabel only when TranslationKey is
                                // null or empty. Otherwise the key is translated. KeepOldIconColor
                                // chooses between the two button styles.
                                CustomButton filterOptionButton = new()
                                {
                                    Text = string.IsNullOrEmpty(filterItem.TranslationKey) ? filterItem.ItemLabel : TranslationHelper.GetResource(filterItem.TranslationKey),
                                    IsSelected = filterItem.IsSelected,
                                    IsSelectable = true,
                                    OldColor = filterItem.OldColor,
                                    Style = filterItem.KeepOldIconColor ? (Style)CommonHelper.GetResource("CustomButton1") : (Style)CommonHelper.GetResource("CustomButton2_1"),
                                    IconSource = filterItem.Icon,
                                    TextLineBreakMode = LineBreakMode.NoWrap
                                };
                                // The model keeps a reference to bridator current button. Each rebuild
                                // replaces that reference with a new button.
                                filterItem.FilterOptionButton = filterOptionButton;

                                //no selectiongroup -> isselectable property -> selection independent from other filter options
                                if (filterItem.SelectionGroup == null)
                                {
                                    // Only items without a SelectionGroup take the view's
                                    // IsSelectable. Grouped items keep the true set in the
                                    // initializer.
                                    filterOptionButton.IsSelectable = IsSelectable;
                                    // Whether Clicked has subscribers is checked when the button
                                    // is built. Handlers added after a rebuild are not called by
                                    // these buttons; the button toggles the model instead. With
                                    // subscribers, the event carries the item and the items of bridator
                                    // category group.
                                    filterOptionButton.Command = Clicked != null ? new DelegateCommand(async () => Clicked?.Invoke(this, new FilterEventArgs(filterItem, await group.ToListInBackgroundAsync()))) : new DelegateCommand(() => { filterItem.IsSelected = !filterItem.IsSelected; });
                                }
                                //selectiongroup -> no isselectable -> option selection redirects to selected option
                                else
                                {
                                    // This command reads Filter when it runs, not when the panel
                                    // was built. It therefore sees the collection that is current
                                    // at the time of the tap.
                                    filterOptionButton.Command = new DelegateCommand(() =>
                                    {
                                        if (!filterItem.IsSelected)
                                        {
                                            // The search covers all of Filter, not just this
                                            // category. For example, with P (selected) and Q in
                                            // group G, tapping Q clears P and Q and then sets Q.
                                            foreach (var item in Filter.Where(x => x.SelectionGroup == filterItem.SelectionGroup))
                                            {
                                                item.IsSelected = false;
                                            }

                                            filterItem.IsSelected = true;
                                            // Raising the Filter notification rebuilds the panel
                                            // from scratch, so every button shows the new
                                            // selection state. It also gives every model a new
                                            // FilterOptionButton.
                                            OnPropertyChanged(nameof(Filter));
                                        }
                                        else
                                        {
                                            // Deselecting only changes the model and does not
                                            // trigger a rebuild. This leaves the group with no
                                            // selected item.
                                            filterItem.IsSelected = false;
                                        }
                                    });
                                }

                                flexLayout.Children.Add(filterOptionButton);
                            }
                            // Each category adds its header (if shown) and then its FlexLayout.
                            // This keeps the headers and rows interleaved in category order.
                            _filterMainStackLayout.Children.Add(flexLayout);
                        }
                    }

                    break;
            }
        }
    }
}
