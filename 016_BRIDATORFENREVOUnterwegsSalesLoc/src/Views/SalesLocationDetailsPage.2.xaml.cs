namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Views
{
    using BRIDATOR.FENREVO.Unterwegs.Common.Views;
    using Prism.Navigation;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Page that displays the details of a sales location.
    /// </summary>
    public partial class SalesLocationDetailsPage : BaseDetailsPage
    {
    }
}
