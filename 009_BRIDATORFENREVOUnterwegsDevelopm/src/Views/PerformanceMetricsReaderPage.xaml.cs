/*
 * Code-behind for a XAML page that derives from BaseContentPage, with its markup compiled at build
 * time.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Views;

using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
// ReSharper disable once RedundantExtendsListEntry
public partial class PerformanceMetricsReaderPage : BaseContentPage
{
    public PerformanceMetricsReaderPage()
    {
        // InitializeComponent is generated from the XAML and builds the declared controls; without
        // it the page shows nothing.
        this.InitializeComponent();
    }
}
