using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.DevelopmentModule.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace BRIDATOR.FENREVO.Unterwegs.DevelopmentModule;

public partial class DevelopmentModule : IModule
{
    /// <summary>
    /// Left empty so loading the module does no work at start-up.
    /// </summary>
    public void OnInitialized(IContainerProvider containerProvider)
    {
    }

    /// <summary>
    /// Registers the developer pages under the names their callers navigate to; all but
    /// MapPinZoomEditPage differ from the class names.
    /// </summary>
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterForNavigation<DevelopmentMainPage>(PageNames.DevelopmentMain);
        containerRegistry.RegisterForNavigation<LogViewPage>(PageNames.LogView);
        containerRegistry.RegisterForNavigation<LogReaderPage>(PageNames.LogReader);
        containerRegistry.RegisterForNavigation<PerformanceMetricsReaderPage>(PageNames.PerformanceMetricsReaderView);
        containerRegistry.RegisterForNavigation<MapPocPage>(PageNames.MapPoc);
        containerRegistry.RegisterForNavigation<MapPinZoomEditPage>(PageNames.MapPinZoomEditPage);
    }
}
