/*
 * Shows a list of route destinations taken from the bindable ItemsSource, with a "new destination"
 * placeholder item added after them. When AccessibilityFlag is set, it also shows chevron buttons
 * that page through the list. A change to ItemsSource runs UpdateDestinations, which copies the
 * items, appends the placeholder, resets the paging window if it no longer fits and refreshes the
 * layout. The chevron handlers move a first/last index pair over that list and scroll the
 * collection to the item that comes into view. The constructor must create the placeholder before
 * the first rebuild, because every rebuild appends it.
 */
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteDestinationsBar : ContentView
    {
        #region Fields

        public static readonly BindableProperty AccessibilityFlagProperty =
            BindableProperty.Create(nameof(AccessibilityFlag), typeof(bool), typeof(RouteDestinationsBar), null, BindingMode.TwoWay);

        public static readonly BindableProperty EditDestinationCommandProperty =
            BindableProperty.Create(nameof(EditDestinationCommand), typeof(ICommand), typeof(RouteDestinationsBar), null, BindingMode.TwoWay);

        /// <summary>
        /// Expected to hold DestinationModel items; UpdateDestinations casts it to
        /// IEnumerable&lt;DestinationModel&gt; and logs the failure if the cast fails.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(RouteDestinationsBar), null, BindingMode.TwoWay);

        private readonly LocalizationResourceManager _localizationResourceManager;
        private readonly ILoggerProxy _logger;
        /// <summary>
        /// The two indices bound the paged window into _destinations; -1 means not yet set, which
        /// InitNavigationItemsIndex uses to decide whether to initialise them.
        /// </summary>
        private int _firstVisibleItemIndex = -1;
        private int _lastVisibleItemIndex = -1;
        /// <summary>
        /// List shown by DestinationsCollection; after each successful rebuild its last item is
        /// _newDestinationModel.
        /// </summary>
        private IList<DestinationModel> _destinations;
        /// <summary>
        /// Created once per control with a fresh Guid, so the same placeholder instance is appended
        /// on every rebuild.
        /// </summary>
        private DestinationModel _newDestinationModel;

        #endregion

        #region c'tor

        public RouteDestinationsBar()
        {
            InitializeComponent();
            // Both services come from the Prism container and must be resolved before
            // InitNewDestination reads the localized name and before UpdateDestinations can log a
            // failure.
            _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
            _localizationResourceManager = ContainerLocator.Container.Resolve<LocalizationResourceManager>();
            InitNewDestination();
            UpdateDestinations();
        }
        #endregion

        #region Events

        /// <summary>
        /// Shifts the window one item back and scrolls its new first item into view. Example with
        /// three items and window 1..2: first becomes 0, last becomes 1, and item 0 is scrolled to.
        /// </summary>
        public void OnChevronLeft(object sender, EventArgs e)
        {
            if (_destinations == null || !_destinations.Any())
            {
                return;
            }

            _firstVisibleItemIndex--;

            // At the start of the list, first is reset to 0 and last is left unchanged, so the
            // window keeps bridator size and nothing scrolls.
            if (_firstVisibleItemIndex < 0)
            {
                _firstVisibleItemIndex = 0;
                return;
            }

            _lastVisibleItemIndex--;
            DestinationsCollection.ScrollTo(_destinations[_firstVisibleItemIndex], null, ScrollToPosition.MakeVisible);
        }

        /// <summary>
        /// Shifts the window one item forward. Example with three items and window 0..1: last
        /// becomes 2, first becomes 1, and item 2 is scrolled to; a further press pushes last to 3,
        /// so the branch below clamps last to 2 and first to 1, keeping the same view.
        /// </summary>
        public void OnChevronRight(object sender, EventArgs e)
        {
            if (_destinations == null || !_destinations.Any())
            {
                return;
            }

            _lastVisibleItemIndex++;

            // Past the end, the window is pinned so that last is the final index and first is the
            // one before it.
            if (_lastVisibleItemIndex >= _destinations.Count)
            {
                _lastVisibleItemIndex = _destinations.Count - 1;
                _firstVisibleItemIndex = _lastVisibleItemIndex - 1;
                DestinationsCollection.ScrollTo(_destinations[_lastVisibleItemIndex], null, ScrollToPosition.MakeVisible);

                return;
            }

            _firstVisibleItemIndex++;
            DestinationsCollection.ScrollTo(_destinations[_lastVisibleItemIndex], null, ScrollToPosition.MakeVisible);
        }

        #endregion

        #region Properties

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

                OnPropertyChanged(nameof(AccessibilityFlag));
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

                OnPropertyChanged(nameof(EditDestinationCommand));
            }
        }

        public System.Collections.IEnumerable ItemsSource
        {
            get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty);
            set
            {
                if (Equals(ItemsSource, value))
                {
                    return;
                }

                SetValue(ItemsSourceProperty, value);

                OnPropertyChanged(nameof(ItemsSource));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs for bound values as well as direct assignments, since bindings write through
        /// SetValue and skip the CLR setters. A null ItemsSource is ignored, which leaves the
        /// previous list on screen.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                if (ItemsSource != null)
                {
                    UpdateDestinations();
                }
            }
            else if (propertyName == AccessibilityFlagProperty.PropertyName)
            {
                // Toggling the flag only changes the columns and chevron visibility; the paging
                // indices are kept.
                UpdateLayout();
            }
        }

        /// <summary>
        /// Passes no parameter to the command and rebuilds right after it returns, so the list
        /// reflects whatever ItemsSource holds once the command has run.
        /// </summary>
        private void ClickedEditDestination(object sender, EventArgs e)
        {
            EditDestinationCommand?.Execute(null);
            UpdateDestinations();
        }

        private void CreateDestinations(IEnumerable<DestinationModel> itemSources)
        {
            _destinations = null;
            DestinationsCollection.ItemsSource = null;

            if (itemSources != null && itemSources.Any())
            {
                _destinations = new List<DestinationModel>(itemSources);

                // Converts each item's hex IconColor into Color. The new list holds the same model
                // objects as the source, so the source's items are updated too; null items and a
                // null IconColor are skipped.
                _destinations.ForEach(d =>
                {
                    if (d?.IconColor != null)
                    {
                        d.Color = Color.FromHex(d.IconColor);
                    }
                });
            }
            else
            {
                _destinations = new List<DestinationModel>();
            }

            // The placeholder is appended in both branches, so a null or empty source still yields
            // a one-item list.
            _destinations.Add(_newDestinationModel);

            DestinationsCollection.ItemsSource = _destinations;
        }

        private void InitNavigationItemsIndex()
        {
            // Sets the paging window only once. After the indices leave -1, later rebuilds keep
            // the current window unless it no longer fits inside the list.
            if (_destinations != null && _lastVisibleItemIndex >= _destinations.Count)
            {
                _firstVisibleItemIndex = -1;
                _lastVisibleItemIndex = -1;
            }

            if (_destinations == null || !_destinations.Any() || _firstVisibleItemIndex != -1 || _lastVisibleItemIndex != -1)
            {
                return;
            }

            _firstVisibleItemIndex = 0;

            // A count of 1 means only the placeholder is present, so the window is that single
            // item; otherwise the window covers items 0 and 1.
            if (_destinations.Count == 1)
            {
                _lastVisibleItemIndex = 0;
            }

            if (_destinations.Count >= 2)
            {
                _lastVisibleItemIndex = 1;
            }
        }

        private void InitNewDestination()
        {
            _newDestinationModel = new DestinationModel
            {
                ImageSource = "resource://BRIDATOR.FENREVO.Unterwegs.Common.Resources.PlusGray.svg?assembly=BRIDATOR.FENREVO.Unterwegs.Common",
                Color = Color.LightGray,
                Name = _localizationResourceManager.GetValue(Common.RESX.TranslationKeys.NewDestination),
                Id = Guid.NewGuid().ToString()
            };
        }

        private void UpdateDestinations()
        {
            try
            {
                // Throws InvalidCastException, caught below, if the source is not an
                // IEnumerable<DestinationModel>; a null source casts to null and becomes a
                // placeholder-only list.
                var itemSources = (IEnumerable<DestinationModel>)ItemsSource;

                CreateDestinations(itemSources);

                // Order matters: the indices are checked against the freshly built list, and
                // UpdateLayout reads that list to decide chevron visibility.
                InitNavigationItemsIndex();

                UpdateLayout();
            }
            catch (Exception exception)
            {
                // Errors are logged and not rethrown; a failed cast leaves the earlier list and
                // window in place.
                _logger.Error(exception.Message, exception);
            }
        }

        private void UpdateLayout()
        {
            // With the flag on, columns 0 and 2 get 0.3 star each and the chevrons show whenever
            // the list has items, which after a rebuild includes the placeholder; with the flag
            // off, both columns collapse to zero width and the chevrons hide.
            if (AccessibilityFlag)
            {
                DestinationsGrid.ColumnDefinitions[0].Width = new GridLength(0.3, GridUnitType.Star);
                DestinationsGrid.ColumnDefinitions[2].Width = new GridLength(0.3, GridUnitType.Star);

                if (_destinations?.Any() == true)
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
                DestinationsGrid.ColumnDefinitions[0].Width = new GridLength(0);
                DestinationsGrid.ColumnDefinitions[2].Width = new GridLength(0);

                ChevronLeft.IsVisible = false;
                ChevronRight.IsVisible = false;
            }
        }
        #endregion
    }
}
