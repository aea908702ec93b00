/*
 * Defines a settings page whose layout comes from XAML compiled at build time, on a shared base
 * page.
 */
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DataProtectionSettingsPage : BaseSettingsContentPage
  {
    public DataProtectionSettingsPage()
    {
      // Loads the XAML-defined controls; the generated partial class supplies this method.
      InitializeComponent();
    }
  }
}
