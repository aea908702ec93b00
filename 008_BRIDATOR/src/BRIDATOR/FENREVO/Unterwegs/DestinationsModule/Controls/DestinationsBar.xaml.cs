/*
 * Shows a bar of destinations in which one slot holds either the selected destination or a button
 * for creating a new one, while a scrollable collection lists the other destinations. Every change
 * to ItemsSource or SelectedDestinationItem reaches the OnPropertyChanged override and then
 * UpdateDestinations. UpdateDestinations refreshes the selected slot, rebuilds the shown list from
 * ItemsSource and sets up the chevron scroll window. Selecting a list entry invokes
 * SelectDestinationCommand, which either selects that entry or, for the placeholder entry, runs
 * NewDestinationCommand and clears the selection. When AccessibilityFlag is set, two grid columns
 * are widened and the chevrons move a two-item window through the list with ScrollTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Ioc;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DestinationsBar : ContentView
    {
        /// <summary>
        /// None of these properties has a propertyChanged callback; the OnPropertyChanged override
        /// reacts to their changes by property name.
        /// </summary>
        public static readonly BindableProperty AccessibilityFlagProperty = BindableProperty.Create(nameof(AccessibilityFlag),
                                                                                                    typeof(bool),
                                                                                                    typeof(DestinationsBar));
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource),
                                                                                              typeof(IEnumerable),
                                                                                              typeof(DestinationsBar));

        public static readonly BindableProperty SelectDestinationCommandProperty =
            BindableProperty.Create(nameof(SelectDestinationCommand), typeof(ICommand), typeof(DestinationsBar));

        /// <summary>
        /// The destination shown in the selected slot, which is kept out of the scrolled list; null
        /// means the new-destination button is shown instead.
        /// </summary>
        public static readonly BindableProperty SelectedDestinationItemProperty =
            BindableProperty.Create(nameof(SelectedDestinationItem),
                                    typeof(DestinationModel),
                                    typeof(DestinationsBar));

        public static readonly BindableProperty NewDestinationCommandProperty = BindableProperty
            .Create(nameof(NewDestinationCommand), typeof(ICommand), typeof(DestinationsBar));

        public static readonly BindableProperty EditDestinationCommandProperty = BindableProperty
            .Create(nameof(EditDestinationCommand), typeof(ICommand), typeof(DestinationsBar));

        /// <summary>
        /// Indices into _destinations of the first and last items in the chevron window; -1 on both
        /// means no window has been set yet.
        /// </summary>
        private int _firstVisibleItemIndex = -1;
        private int _lastVisibleItemIndex = -1;
        /// <summary>
        /// The list actually given to DestinationsCollection: ItemsSource without the selected item
        /// and, while something is selected, with the placeholder appended.
        /// </summary>
        private IList<DestinationModel> _destinations;
        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILoggerProxy _logger;
        /// <summary>
        /// Placeholder entry standing for "create a new destination"; ItemSelected recognises it by
        /// its Guid Id.
        /// </summary>
        private DestinationModel _newDestinationModel;

        public DestinationsBar()
        {
            // Must run first, since InitNewDestination reads the named NewDestination element.
            InitializeComponent();

            SelectDestinationCommand = new Prism.Commands.DelegateCommand<DestinationModel>(ItemSelected);
            // Both services come from the Prism container, which must already be set up when the
            // control is created.
            _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
            _localizationResourceManager = ContainerLocator.Container.Resolve<LocalizationResourceManager>();

            // Needs the localization manager resolved above for the placeholder's name.
            InitNewDestination();
            UpdateDestinations();
        }

        /// <summary>
        /// Each setter skips equal values; otherwise SetValue stores the value and
        /// OnPropertyChanged runs the updates tied to that property.
        /// </summary>
        public bool AccessibilityFlag
        {
            get => (bool)GetValue(AccessibilityFlagProperty);
            set
            {
                if (AccessibilityFlag == value)
                {
                    return;
                }

                SetValue(AccessibilityFlagProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand EditDestinationCommand
        {
            get => (ICommand)GetValue(EditDestinationCommandProperty);
            set
            {
                if (Equals(EditDestinationCommand, value))
                {
                    return;
                }

                SetValue(EditDestinationCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand NewDestinationCommand
        {
            get => (ICommand)GetValue(NewDestinationCommandProperty);
            set
            {
                if (Equals(NewDestinationCommand, value))
                {
                    return;
                }

                SetValue(NewDestinationCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand SelectDestinationCommand
        {
            get => (ICommand)GetValue(SelectDestinationCommandProperty);
            set
            {
                if (Equals(SelectDestinationCommand, value))
                {
                    return;
                }

                SetValue(SelectDestinationCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public DestinationModel SelectedDestinationItem
        {
            get => (DestinationModel)GetValue(SelectedDestinationItemProperty);
            set
            {
                if (Equals(SelectedDestinationItem, value))
                {
                    return;
                }

                SetValue(SelectedDestinationItemProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Moves the window one item back and scrolls to its new first item. Example: first 1, last
        /// 2 becomes first 0, last 1 and scrolls to item 0; at first 0 the index is restored to 0
        /// and nothing moves.
        /// </summary>
        public void OnChevronLeft(object sender, EventArgs e)
        {
            if (!_destinations?.Any() ?? true)
                return;

            _firstVisibleItemIndex -= 1;
            if (_firstVisibleItemIndex < 0)
            {
                _firstVisibleItemIndex = 0;
                return;
            }

            _lastVisibleItemIndex -= 1;
            DestinationsCollection.ScrollTo(_destinations[_firstVisibleItemIndex]);
        }

        /// <summary>
        /// Moves the window one item forward and scrolls to its new last item. Example with 3
        /// items: first 0, last 1 becomes first 1, last 2 and scrolls to item 2; a further tap
        /// raises last to 3, undoes it and returns.
        /// </summary>
        public void OnChevronRight(object sender, EventArgs e)
        {
            if (!_destinations?.Any() ?? true)
                return;

            _lastVisibleItemIndex += 1;
            if (_lastVisibleItemIndex == _destinations.Count)
            {
                _lastVisibleItemIndex -= 1;
                return;
            }

            _firstVisibleItemIndex += 1;
            DestinationsCollection.ScrollTo(_destinations[_lastVisibleItemIndex]);
        }

        /// <summary>
        /// Runs for changes made through the CLR setters and also for values set by bindings,
        /// because BindableObject.SetValue raises this method when the stored value changes.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]
                                                   string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName && ItemsSource != null)
            {
                NewDestination.Text = _localizationResourceManager.GetValue(TranslationKeys.NewDestination);

                // The new source may hold fresh instances of the selected destination, so the
                // selection is swapped for the instance matching by Id or ExternalId. This lets
                // the list removal in CreateDestinations find it. If several entries match, the
                // last one wins, and each swap triggers its own rebuild.
                if (SelectedDestinationItem != null)
                {
                    foreach (var destination in ItemsSource)
                    {
                        if (destination is DestinationModel destinationModel &&
                            ((destinationModel.Id != null && destinationModel.Id.Equals(SelectedDestinationItem.Id)) ||
                             (destinationModel.ExternalId != null &&
                              destinationModel.ExternalId.Equals(SelectedDestinationItem.ExternalId))))
                        {
                            SelectedDestinationItem = destinationModel;
                        }
                    }
                }

                UpdateDestinations();
            }

            if (propertyName == SelectedDestinationItemProperty.PropertyName)
            {
                UpdateDestinations();
            }

            // Only the layout depends on the flag, so the list is not rebuilt here.
            if (propertyName == AccessibilityFlagProperty.PropertyName)
            {
                UpdateLayout();
            }
        }

        /// <summary>
        /// Runs EditDestinationCommand without a parameter, then rebuilds so that changes the
        /// command made synchronously, such as flagging the selection IsRemoved, are shown.
        /// </summary>
        private void ClickedEditDestination(object sender, EventArgs e)
        {
            EditDestinationCommand?.Execute(null);
            UpdateDestinations();
        }

        /// <summary>
        /// Colours are parsed from IconColor hex strings. Example: source A, B, C with B selected
        /// gives A, C, placeholder; with nothing selected it gives A, B, C.
        /// </summary>
        private void CreateDestinations(IEnumerable<DestinationModel> itemSources)
        {
            _destinations = null;
            // Clearing first leaves the collection empty when the source is null or empty.
            DestinationsCollection.ItemsSource = null;

            if (!itemSources?.Any() ?? true)
                return;

            _destinations = new List<DestinationModel>(itemSources);
            _destinations.ForEach(d =>
            {
                if (d?.IconColor != null)
                {
                    d.Color = Color.FromHex(d.IconColor);
                }
            });

            // With no selection the placeholder is left out, because UpdateSelectedDestination has
            // already shown the new-destination button in the selected slot.
            if (SelectedDestinationItem != null) _destinations.Add(_newDestinationModel);

            _destinations.Remove(SelectedDestinationItem);

            DestinationsCollection.ItemsSource = _destinations;
        }

        /// <summary>
        /// Starts the window at the first one or two items: one item gives 0..0, and two or more
        /// give 0..1.
        /// </summary>
        private void InitNavigationItemsIndex()
        {
            // Sets the window while both indices are still -1 or the window runs past the end
            // of the list; other rebuilds of the list keep the current window.
            if ((!_destinations?.Any() ?? true) ||
                ((_firstVisibleItemIndex != -1 || _lastVisibleItemIndex != -1) && _lastVisibleItemIndex < _destinations.Count))
                return;

            _firstVisibleItemIndex = 0;
            if (_destinations.Count == 1)
                _lastVisibleItemIndex = 0;

            if (_destinations.Count >= 2)
                _lastVisibleItemIndex = 1;
        }

        /// <summary>
        /// Copies the icon and colour that the XAML gave NewDestination into the placeholder, names
        /// it with the localized text and gives it a fresh Guid Id. It then writes the same values
        /// back, so the button and the placeholder entry look alike.
        /// </summary>
        private void InitNewDestination()
        {
            _newDestinationModel = new DestinationModel()
            {
                ImageSource = NewDestination.IconSource,
                Color = NewDestination.Color,
                Name = _localizationResourceManager.GetValue(TranslationKeys.NewDestination),
                Id = Guid.NewGuid().ToString()
            };

            NewDestination.IconSource = _newDestinationModel.ImageSource;
            NewDestination.Color = _newDestinationModel.Color;
            NewDestination.Text = _newDestinationModel.Name;
        }

        /// <summary>
        /// For the placeholder, runs NewDestinationCommand and clears the selection; for any other
        /// entry, selects the item in _destinations with the same Id, or null if none has it. The
        /// resulting property change rebuilds the list, which puts the previous selection back into
        /// it. Exceptions, for example from a null argument, are logged rather than thrown.
        /// </summary>
        private void ItemSelected(DestinationModel destinationModel)
        {
            try
            {
                if (destinationModel.Id == _newDestinationModel.Id)
                {
                    NewDestinationCommand?.Execute(null);
                    SelectedDestinationItem = null;
                }
                else
                {
                    SelectedDestinationItem = _destinations.FirstOrDefault(d => d.Id == destinationModel.Id);
                }
            }
            catch(Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Unlike the placeholder path in ItemSelected, this leaves the selection unchanged; the
        /// button is visible only while nothing is selected.
        /// </summary>
        private void NewDestinationClicked(object sender, EventArgs e)
        {
            NewDestinationCommand?.Execute(null);
        }

        /// <summary>
        /// Order matters: UpdateSelectedDestination may clear the selection before
        /// CreateDestinations decides on the placeholder and the removed item, and the window
        /// indices and chevrons depend on the rebuilt list.
        /// </summary>
        private void UpdateDestinations()
        {
            try
            {
                // A source that is not an IEnumerable<DestinationModel> throws
                // InvalidCastException here, which the catch logs; a null source passes through as
                // null.
                IEnumerable<DestinationModel> itemSources = (IEnumerable<DestinationModel>)ItemsSource;
                UpdateSelectedDestination(itemSources);
                CreateDestinations(itemSources);
                InitNavigationItemsIndex();

                UpdateLayout();
            }
            catch(Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        /// <summary>
        /// With the flag set, columns 1 and 3 each get a 0.3 star width and the chevrons show only
        /// when the list has items; without it, both columns collapse to zero width and the
        /// chevrons hide.
        /// </summary>
        private void UpdateLayout()
        {
            if (AccessibilityFlag)
            {
                DestinationsGrid.ColumnDefinitions[1].Width = new GridLength(0.3, GridUnitType.Star);
                DestinationsGrid.ColumnDefinitions[3].Width = new GridLength(0.3, GridUnitType.Star);
                if (_destinations?.Any() ?? false)
                {
                    ChevronLeft.IsVisible = true;
                    ChevronRight.IsVisible = true;
                }
                else
                {
                    ChevronLeft.IsVisible = false;
                    ChevronRight.IsVisible = false;
                }
            }
            else
            {
                DestinationsGrid.ColumnDefinitions[1].Width = new GridLength(0);
                DestinationsGrid.ColumnDefinitions[3].Width = new GridLength(0);
                ChevronLeft.IsVisible = false;
                ChevronRight.IsVisible = false;
            }
        }

        /// <summary>
        /// Falls back to the new-destination button when the source is empty, nothing is selected,
        /// or the selection is flagged IsRemoved. Clearing a non-null selection triggers another
        /// UpdateDestinations through OnPropertyChanged.
        /// </summary>
        private void UpdateSelectedDestination(IEnumerable<DestinationModel> itemSources)
        {
            if ((!itemSources?.Any() ?? true) || SelectedDestinationItem == null || SelectedDestinationItem.IsRemoved)
            {
                NewDestination.IsVisible = true;
                SelectedDestination.IsVisible = false;

                SelectedDestinationItem = null;
            }
            else
            {
                SelectedDestination.IconSource = SelectedDestinationItem.ImageSource;
                SelectedDestination.Color = SelectedDestinationItem.Color;
                // The name is shortened by TruncateAndAppendDots to
                // Constant.MaxDestinationNameDisplayLength.
                SelectedDestination.Text = SelectedDestinationItem.Name.TruncateAndAppendDots(Constant.MaxDestinationNameDisplayLength);

                NewDestination.IsVisible = false;
                SelectedDestination.IsVisible = true;
            }
        }
    }
}
