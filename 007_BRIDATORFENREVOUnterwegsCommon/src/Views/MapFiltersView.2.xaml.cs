namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    using Xamarin.Forms;
    using Models;

    /// <summary>
    /// Map filter view
    /// </summary>
    public partial class MapFiltersView
    {
        #region properties

        /// <summary>
        /// Two-way by default so filter changes made here reach the hosting screen; starts as null.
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
