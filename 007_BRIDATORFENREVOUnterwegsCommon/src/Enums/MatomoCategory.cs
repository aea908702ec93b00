using System.ComponentModel;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Enums
{
    /// <summary>
    /// The Description text is the label. Usage carries "Application usage", not bridator identifier.
    /// </summary>
    public enum MatomoCategory
    {
        [Description("Error")] Error,
        [Description("Settings")] Settings,
        [Description("Navigation")] Navigation,
        [Description("Application usage")]  Usage,
        [Description("Main page")] MainPage,
        [Description("Route")] Route,
        [Description("Login")] Login,
        [Description("Edit")] EDIT,
        [Description("Click")] Click
    }
}
