// Stands in for the Syncfusion.Data.Extensions namespace, which the app imports but takes nothing
// from: a namespace exists only through a type declared in it.
namespace Syncfusion.Data.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
