/*
 * Backs a Xamarin.Forms view for choosing a destination icon. It exposes an IIconInformation value
 * as a two-way bindable property. When built from XAML at runtime, it loads the markup and then
 * looks up a preview button, six colour-named buttons and twelve pairs of plain and Active icon
 * buttons by name. The lookups resolve against the name scope that the loaded XAML creates, so
 * loading has to come first; the results are kept in fields of the class for the rest of its code.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Views
{
  public partial class DestinationIconSelectionView : ContentView
  {
    /// <summary>
    /// Registered under the name IconInformation with a null default, so a view with nothing bound
    /// holds no icon information; TwoWay mode lets a value set on the view flow back to the bound
    /// source as well as the reverse.
    /// </summary>
    public static BindableProperty IconInformationProperty = BindableProperty.Create("IconInformation", typeof (IIconInformation), typeof (DestinationIconSelectionView), (object) null, BindingMode.TwoWay);

    /// <summary>
    /// Builds the visual tree from the embedded XAML at runtime and then wires each named element
    /// to bridator field.
    /// </summary>
    private void __InitComponentRuntime()
    {
      // Must run before the lookups below because it builds the element tree and registers its
      // x:Name entries, which FindByName then resolves.
      Extensions.LoadFromXaml<DestinationIconSelectionView>(this, typeof (DestinationIconSelectionView));
      // Each name given via nameof must match an x:Name in the XAML; the preview is a
      // DecoratedRoundedButton, while every other lookup here expects a RoundedButton.
      this.PreviewButton = this.FindByName<DecoratedRoundedButton>(nameof (PreviewButton));
      this.BlueButton = this.FindByName<RoundedButton>(nameof (BlueButton));
      this.GreenButton = this.FindByName<RoundedButton>(nameof (GreenButton));
      this.RedButton = this.FindByName<RoundedButton>(nameof (RedButton));
      this.YellowButton = this.FindByName<RoundedButton>(nameof (YellowButton));
      this.VioletButton = this.FindByName<RoundedButton>(nameof (VioletButton));
      this.GrayButton = this.FindByName<RoundedButton>(nameof (GrayButton));
      // From here on, each icon has a normal button and an Active button, looked up as adjacent
      // pairs.
      this.HomeButton = this.FindByName<RoundedButton>(nameof (HomeButton));
      this.ActiveHomeButton = this.FindByName<RoundedButton>(nameof (ActiveHomeButton));
      this.PersoneButton = this.FindByName<RoundedButton>(nameof (PersoneButton));
      this.ActivePersoneButton = this.FindByName<RoundedButton>(nameof (ActivePersoneButton));
      this.TrainButton = this.FindByName<RoundedButton>(nameof (TrainButton));
      this.ActiveTrainButton = this.FindByName<RoundedButton>(nameof (ActiveTrainButton));
      this.HotelButton = this.FindByName<RoundedButton>(nameof (HotelButton));
      this.ActiveHotelButton = this.FindByName<RoundedButton>(nameof (ActiveHotelButton));
      this.BallButton = this.FindByName<RoundedButton>(nameof (BallButton));
      this.ActiveBallButton = this.FindByName<RoundedButton>(nameof (ActiveBallButton));
      this.OfficeButton = this.FindByName<RoundedButton>(nameof (OfficeButton));
      this.ActiveOfficeButton = this.FindByName<RoundedButton>(nameof (ActiveOfficeButton));
      this.SchoolButton = this.FindByName<RoundedButton>(nameof (SchoolButton));
      this.ActiveSchoolButton = this.FindByName<RoundedButton>(nameof (ActiveSchoolButton));
      this.StarButton = this.FindByName<RoundedButton>(nameof (StarButton));
      this.ActiveStarButton = this.FindByName<RoundedButton>(nameof (ActiveStarButton));
      this.HeartButton = this.FindByName<RoundedButton>(nameof (HeartButton));
      this.ActiveHeartButton = this.FindByName<RoundedButton>(nameof (ActiveHeartButton));
      this.GolfButton = this.FindByName<RoundedButton>(nameof (GolfButton));
      this.ActiveGolfButton = this.FindByName<RoundedButton>(nameof (ActiveGolfButton));
      this.BarButton = this.FindByName<RoundedButton>(nameof (BarButton));
      this.ActiveBarButton = this.FindByName<RoundedButton>(nameof (ActiveBarButton));
      this.ShopButton = this.FindByName<RoundedButton>(nameof (ShopButton));
      this.ActiveShopButton = this.FindByName<RoundedButton>(nameof (ActiveShopButton));
    }
  }
}
