/*
 * Lets the user pick which home blocks are shown and in what order, using drag and drop or move,
 * show and hide buttons. On appearing it loads the blocks from the home block manager, splits them
 * into a shown and a hidden list by IsVisible, and sorts each list by Order. Every change to the
 * lists ends in SaveHomeBocksAsync, which renumbers Order from list positions, stores both lists,
 * refreshes the per-item move buttons, fires HomeBlocksChanged and sends an analytics event. Drag
 * state is kept in the items' drag flags and two index fields; ItemDraggedOver must run before
 * ItemDropped so the drop knows the drag direction.
 */
namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels
{
    #region Using Directives

    using BRIDATOR.FENREVO.CommonLibraries.Logging;
    using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
    using BRIDATOR.FENREVO.Unterwegs.Common.Implementations;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Manager;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
    using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Service;
    using BRIDATOR.FENREVO.Unterwegs.Common.Models;
    using Prism.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    #endregion

    [Description("Home blocks settings page")]
    public class HomepageSettingsPageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Read from the onboarding settings on appearing; while false,
        /// DefiningAccessibilityButtons leaves the items' move-button flags untouched.
        /// </summary>
        private bool _showAccessibilityButtons;

        private ObservableCollection<HomeBlockItemModel> _itemsShown = new ObservableCollection<HomeBlockItemModel>();
        private ObservableCollection<HomeBlockItemModel> _itemsHidden = new ObservableCollection<HomeBlockItemModel>();

        private readonly IHomeBlockManager _homeBlockManager;
        private readonly IApplicationStateManager _applicationStateManager;

        /// <summary>
        /// Index in ItemsShown of the dragged item and of the item under it, both set by
        /// ItemDraggedOver; OnItemDroppedAsync compares them to decide whether the dropped item
        /// goes before or after its target.
        /// </summary>
        private int _currentItemIndex;
        private int _itemDraggingOverIndex;
        #endregion

        #region Commands

        public HomepageSettingsPageViewModel(
                 ILoggerProxy log,
                 INavigationServiceProxy navigationService,
                 IMatomoAnalyticsDecorator matomoAnalytics,
                 IEventAggregator eventAggregator,
                 ISettings settings,
                 IThemeService themeService,
                 IAccessibilityService accessibilityService,
                 IHomeBlockManager homeBlockManager,
                 IApplicationStateManager applicationStateManager) : base(
                     log,
                     navigationService,
                     matomoAnalytics,
                     eventAggregator,
                     themeService,
                     accessibilityService,
                     settings)
        {
            _homeBlockManager = homeBlockManager;
            _applicationStateManager = applicationStateManager;

            // Both commands use SwapItemAsync with source and target lists swapped; the properties
            // are read each time the command runs, so a replaced ItemsShown collection is picked
            // up.
            HideHomeBlock = new Command<HomeBlockItemModel>(async (item) => await SwapItemAsync(item, false, ItemsShown, ItemsHidden));
            ShowHomeBlock = new Command<HomeBlockItemModel>(async (item) => await SwapItemAsync(item, true, ItemsHidden, ItemsShown));

            ItemDragged = new Command<HomeBlockItemModel>((item) =>
            {
                // Marks the passed item as dragged and clears the flag on every other shown item,
                // so at most one item carries it.
                ItemsShown.ForEach(i => i.IsBeingDragged = (item == i));
            });

            // Ends a drag by clearing all three drag flags on every shown item, whether or not a
            // drop happened.
            ItemDragStop = new Command(() =>
            {
                ItemsShown.ForEach(i =>
                {
                    i.IsBeingDragged = false;
                    i.IsBeingDraggedOverDown = false;
                    i.IsBeingDraggedOverUp = false;
                });
            });

            // Clears only the hover markers and keeps IsBeingDragged, so the same drag can go on
            // over another item.
            ItemDragLeave = new Command(() =>
            {
                ItemsShown.ForEach(i =>
                {
                    i.IsBeingDraggedOverDown = false;
                    i.IsBeingDraggedOverUp = false;
                });
            });

            ItemDropped = new Command<HomeBlockItemModel>(async (item) => await OnItemDroppedAsync(item));

            ItemDraggedOver = new Command<HomeBlockItemModel>((item) =>
            {
                // With no dragged item, currentItem is null and IndexOf gives -1 for it.
                HomeBlockItemModel currentItem = ItemsShown.FirstOrDefault(i => i.IsBeingDragged);

                _currentItemIndex = ItemsShown.IndexOf(currentItem);
                _itemDraggingOverIndex = ItemsShown.IndexOf(item);

                for (int x = 0; x < ItemsShown.Count; x++)
                {
                    HomeBlockItemModel shownItem = ItemsShown.ElementAt(x);
                    // Only the hovered item gets a marker, never the dragged item itself. Example:
                    // dragging index 3 over index 1 gives 3 > 1, so the target shows the up
                    // marker; dragging index 1 over index 3 shows the down marker.
                    shownItem.IsBeingDraggedOverUp = (item == shownItem && item != currentItem && _currentItemIndex > _itemDraggingOverIndex);
                    shownItem.IsBeingDraggedOverDown = (item == shownItem && item != currentItem && _currentItemIndex < _itemDraggingOverIndex);
                }
            });

            MoveBlockUp = new Command<HomeBlockItemModel>(async (item) =>
            {
                try
                {
                    var index = ItemsShown.IndexOf(item);

                    // The first block cannot move further up, so nothing is changed or saved.
                    if (index == 0)
                    {
                        return;
                    }

                    // Example: the item at index 2 is removed and reinserted at index 1, trading
                    // places with its upper neighbour before the save renumbers Order.
                    ItemsShown.RemoveAt(index);
                    ItemsShown.Insert(index - 1, item);

                    await SaveHomeBocksAsync();
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });

            MoveBlockDown = new Command<HomeBlockItemModel>(async (item) =>
            {
                try
                {
                    var index = ItemsShown.IndexOf(item);

                    // When the item is the last shown block, that block is put at the front of
                    // ItemsHidden and ItemsShown is replaced by a new collection without it, which
                    // raises a property change.
                    if (index == ItemsShown.Count - 1)
                    {
                        ItemsHidden.Insert(0, ItemsShown.Last());
                        ItemsShown = new ObservableCollection<HomeBlockItemModel>(ItemsShown.Take(ItemsShown.Count - 1));
                    }

                    // For any other position the item trades places with its lower neighbour, e.g.
                    // index 1 moves to index 2.
                    ItemsShown.RemoveAt(index);
                    ItemsShown.Insert(index + 1, item);

                    await SaveHomeBocksAsync();
                }
                catch (Exception e)
                {
                    _log.Error(e.Message, e);
                }
            });
        }

        public ICommand HideHomeBlock { get; }
        public ICommand ItemDragged { get; }
        public ICommand ItemDraggedOver { get; }
        public ICommand ItemDragLeave { get; }
        public ICommand ItemDragStop { get; }
        public ICommand ItemDropped { get; }
        public ICommand MoveBlockDown { get; }
        public ICommand MoveBlockUp { get; }
        public ICommand ShowHomeBlock { get; }
        #endregion

        #region Properties and Indexers

        public ObservableCollection<HomeBlockItemModel> ItemsHidden
        {
            get => _itemsHidden;
            set
            {
                // ObservableCollection does not override Equals, so only the same instance is
                // skipped; a new instance with equal contents still raises the change.
                if (Equals(ItemsHidden, value))
                {
                    return;
                }

                _itemsHidden = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<HomeBlockItemModel> ItemsShown
        {
            get => _itemsShown;
            set
            {
                if (Equals(ItemsShown, value))
                {
                    return;
                }

                _itemsShown = value;
                OnPropertyChanged();
            }
        }

        public bool ShowAccessibilityButtons
        {
            get => _showAccessibilityButtons;
            set
            {
                if (_showAccessibilityButtons == value)
                {
                    return;
                }

                _showAccessibilityButtons = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Method

        public override async void OnAppearing()
        {
            try
            {
                // The base runs before the flag is read and the blocks are loaded; this method is
                // async void, so failures are caught and logged here.
                base.OnAppearing();

                // Set before loading because GetHomeBlocksAsync ends with
                // DefiningAccessibilityButtons, which checks this flag.
                ShowAccessibilityButtons = _settings.Onboarding().UseAccessibilityButtons;
                await GetHomeBlocksAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Gives every shown item both move buttons, then removes the up button from the first and
        /// the down button from the last. Example: with three items, index 0 gets only down, index
        /// 1 both, index 2 only up; a single item gets neither.
        /// </summary>
        private void DefiningAccessibilityButtons()
        {
            if (ShowAccessibilityButtons is false)
            {
                return;
            }

            int itemsCount = ItemsShown.Count;

            for (int i = 0; i < itemsCount; i++)
            {
                HomeBlockItemModel item = ItemsShown[i];

                item.ShowMoveUpBotton = true;
                item.ShowMoveDownBotton = true;

                if (i == 0)
                {
                    item.ShowMoveUpBotton = false;
                }
                if (i == itemsCount - 1)
                {
                    item.ShowMoveDownBotton = false;
                }
            }
        }

        private async Task GetHomeBlocksAsync()
        {
            System.Collections.Generic.IEnumerable<HomeBlockItemModel> items = await _homeBlockManager.GetHomeBlocksAsync(null);

            // The source sequence is enumerated once per query; OrderBy is stable, so items with
            // equal Order keep their source order.
            IOrderedEnumerable<HomeBlockItemModel> shownItems = items.Where(x => x.IsVisible).OrderBy(x => x.Order);
            IOrderedEnumerable<HomeBlockItemModel> hiddenItems = items.Where(x => !x.IsVisible).OrderBy(x => x.Order);

            ItemsShown.Init(shownItems);
            ItemsHidden.Init(hiddenItems);

            DefiningAccessibilityButtons();
        }

        /// <summary>
        /// Works from the IsBeingDragged flag and the two indexes stored by ItemDraggedOver. The
        /// target index is looked up after the dragged item is removed, and raised by one when
        /// dragging downward so the item lands after its target. Example: A,B,C,D dragging A onto C
        /// gives B,C,A,D; dragging D onto B gives A,D,B,C.
        /// </summary>
        private async Task OnItemDroppedAsync(HomeBlockItemModel item)
        {
            try
            {
                // First throws when no item is flagged as dragged; the exception is caught and
                // logged below.
                HomeBlockItemModel currentItem = ItemsShown.First(i => i.IsBeingDragged);
                HomeBlockItemModel itemOn = item;
                if (currentItem == null || itemOn == null || currentItem == itemOn)
                {
                    return;
                }

                ItemsShown.Remove(currentItem);

                int index = ItemsShown.IndexOf(itemOn);
                if (_currentItemIndex < _itemDraggingOverIndex)
                {
                    index++;
                }

                ItemsShown.Insert(index, currentItem);
                currentItem.IsBeingDragged = false;
                itemOn.IsBeingDraggedOverUp = false;
                itemOn.IsBeingDraggedOverDown = false;

                await SaveHomeBocksAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Shown items get Order equal to their 1-based position and hidden items get 0; shown
        /// items are passed to the manager ahead of hidden ones. The buttons are refreshed, the
        /// state trigger fired and the analytics event sent only after the save returns.
        /// </summary>
        private async Task SaveHomeBocksAsync()
        {
            for (int i = 0; i < ItemsShown.Count; i++)
            {
                ItemsShown[i].Order = i + 1;
            }

            foreach (HomeBlockItemModel item in ItemsHidden)
            {
                item.Order = 0;
            }

            List<HomeBlockItemModel> items = new List<HomeBlockItemModel>();
            items.AddRange(ItemsShown);
            items.AddRange(ItemsHidden);

            await _homeBlockManager.SaveHomeBlocksAsync(items);

            DefiningAccessibilityButtons();

            _applicationStateManager.Fire(ApplicationStateTrigger.HomeBlocksChanged);

            TrackHomeBlocks();
        }

        /// <summary>
        /// isVisible is true when moving from hidden to shown; since the item is appended, a newly
        /// shown block gets the highest Order on save.
        /// </summary>
        private async Task SwapItemAsync(HomeBlockItemModel item, bool isVisible, ObservableCollection<HomeBlockItemModel> remove, ObservableCollection<HomeBlockItemModel> add)
        {
            try
            {
                if (item is null)
                {
                    return;
                }

                // The block is appended to the end of the target list, and bridator visibility flag is
                // set before the save so the stored state matches the list it sits in.
                remove.Remove(item);
                add.Add(item);

                item.IsVisible = isVisible;

                await SaveHomeBocksAsync();
            }
            catch (Exception e)
            {
                _log.Error(e.Message, e);
            }
        }

        private void TrackHomeBlocks()
        {
            // Sends ResourceName of each shown block in display order, e.g. two blocks give
            // "Visible home blocks: a, b", and an empty list gives only the prefix.
            IEnumerable<string> visibleBlocks = ItemsShown.Select(item => item.ResourceName);
            _matomoAnalytics.TrackEvent(MatomoCategory.Click, MatomoAction.ValueChanged, $"Visible home blocks: {string.Join(", ", visibleBlocks)}");
        }

        #endregion
    }
}
