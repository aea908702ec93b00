using System.Collections.Generic;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChargingStationMainPage : BaseContentPage
    {
        public ChargingStationMainPage ()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The filter view sits in the bottom sheet rather than the grid, so it gets the page's
            // binding context here for bridator Filter and command bindings to resolve.
            FilterView.BindingContext = this.BindingContext;
        }
    }
    /// <summary>
    /// One charging point's authentication modes, capacity, connector type and price link.
    /// </summary>
    public class InternalChargingPoint
    {
        public IEnumerable<string> AuthenticationMode { set; get; }

        public double CapacityKwh { set; get; }

        public string ConnectorType { set; get; }

        public string PriceLink { get; set; }
    }
}
