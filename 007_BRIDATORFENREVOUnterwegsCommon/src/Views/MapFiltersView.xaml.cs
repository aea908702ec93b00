/*
 * Renders toggle buttons for map layers and the map type, bound to a MapFiltersModel through a
 * two-way bindable property. Assigning MapFilters copies its flags onto the buttons in
 * OnPropertyChanged. Button clicks write to the same model and then call NotifyViewModel, which
 * reassigns MapFilters so the binding pushes the change back to the bound source.
 */
using System;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    /// <summary>
    /// Map filter view
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapFiltersView : ContentView
    {
        public MapFiltersView()
        {
            InitializeComponent();
        }

        public MapFiltersModel MapFilters
        {
            get => (MapFiltersModel)GetValue(MapFiltersProperty);
            set
            {
                // The value is stored and notification is raised only when Equals reports a
                // different value, so reassigning an object Equals treats as equal changes
                // nothing.
                if (Equals(MapFilters, value))
                {
                    return;
                }

                SetValue(MapFiltersProperty, value);
                // With no argument, CallerMemberName supplies "MapFilters", which matches
                // MapFiltersProperty.PropertyName because the property is registered under
                // nameof(MapFilters). The button sync below runs because of that match.
                OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A null model leaves every button as it was.
            if (propertyName == MapFiltersProperty.PropertyName && MapFilters != null)
            {
                _trafficMessagesButton.IsActive = MapFilters.ShowTrafficMessages;
                _trafficInformationButton.IsActive = MapFilters.ShowTrafficInformation;
                _constructionSitesButton.IsActive = MapFilters.ShowConstructionSites;
                _webcamsButton.IsActive = MapFilters.ShowWebcams;
                _restAreasButton.IsActive = MapFilters.ShowRestAreas;
                _chargingStationsButton.IsActive = MapFilters.ShowChargingStations;
                _salesLocationButton.IsActive = MapFilters.ShowSalesLocations;
                _myRoutesButton.IsActive = MapFilters.ShowMyRoutes;
                _parkAndDrive.IsActive = MapFilters.ShowParkAndDrives;

                // Only Standard and Hybrid have buttons, so any other map type value leaves both
                // inactive.
                _standardMapTypeButton.IsActive = MapFilters.MapType == MapTypes.Standard;
                _hybridMapTypeButton.IsActive = MapFilters.MapType == MapTypes.Hybrid;
            }
        }

        /// <summary>
        /// Expects MapFilters to be set. The button flips first and the model takes bridator new
        /// state.
        /// </summary>
        private void FilterButtonClicked(object sender, EventArgs e)
        {
            var button = (RoundedButtonWithLabel)sender;
            button.IsActive = !button.IsActive;

            // These are separate ifs, not else-ifs. A sender that matches none of the fields is
            // still flipped and still reaches NotifyViewModel.
            if (sender == _trafficMessagesButton)
            {
                MapFilters.ShowTrafficMessages = button.IsActive;
            }
            if (sender == _trafficInformationButton)
            {
                MapFilters.ShowTrafficInformation = button.IsActive;
            }
            if (sender == _constructionSitesButton)
            {
                MapFilters.ShowConstructionSites = button.IsActive;
            }
            if (sender == _webcamsButton)
            {
                MapFilters.ShowWebcams = button.IsActive;
            }
            if (sender == _restAreasButton)
            {
                MapFilters.ShowRestAreas = button.IsActive;
            }
            if (sender == _chargingStationsButton)
            {
                MapFilters.ShowChargingStations = button.IsActive;
            }
            if (sender == _salesLocationButton)
            {
                MapFilters.ShowSalesLocations = button.IsActive;
            }
            if (sender == _myRoutesButton)
            {
                MapFilters.ShowMyRoutes = button.IsActive;
            }
            if (sender == _parkAndDrive)
            {
                MapFilters.ShowParkAndDrives= button.IsActive;
            }
            NotifyViewModel();
        }

        void MapTypeButtonClicked(object sender, EventArgs e)
        {
            if (MapFilters == null)
            {
                return;
            }

            // Stays null for a sender that is neither map type button, and such a click is
            // ignored.
            MapTypes? selectedMapType = null;

            if (sender == _standardMapTypeButton)
            {
                selectedMapType = MapTypes.Standard;
            }
            else if (sender == _hybridMapTypeButton)
            {
                selectedMapType = MapTypes.Hybrid;
            }

            // Clicking the type that is already selected does nothing, so the two buttons act as a
            // radio pair. For example, with Hybrid selected, a click on Standard sets Standard,
            // marks only _standardMapTypeButton active and notifies.
            if (selectedMapType != null && MapFilters.MapType != selectedMapType)
            {
                MapFilters.MapType = selectedMapType.Value;
                _standardMapTypeButton.IsActive = selectedMapType == MapTypes.Standard;
                _hybridMapTypeButton.IsActive = selectedMapType == MapTypes.Hybrid;
                NotifyViewModel();
            }
        }

        private void NotifyViewModel()
        {
            // Assigns the result of CommonHelper.CopyObject through the MapFilters setter. Its
            // Equals check decides whether SetValue runs and whether the two-way binding sees a
            // change.
            MapFilters = CommonHelper.CopyObject(MapFilters);
        }

        #region properties

        /// <summary>
        /// TwoWay is the default mode, so bindings without an explicit mode still write the view's
        /// reassigned model back to the source. The default value is null.
        /// </summary>
        public static BindableProperty MapFiltersProperty = BindableProperty.Create(
            nameof(MapFilters),
            typeof(MapFiltersModel),
            typeof(MapFiltersView),
            null,
            BindingMode.TwoWay);

        #endregion
    }
}
