// Stands in for the C# namespace Syncfusion.SfListView.XForms, which the app imports but takes
// nothing from: a namespace exists only through a type declared in it.
namespace Syncfusion.SfListView.XForms
{
    internal static class NamespaceMarker
    {
    }
}
