// Stands in for Xamarin.CommunityToolkit namespaces the app imports but takes nothing from
// (UI.Views, ObjectModel, Converters): a namespace exists only through a type declared in it.
namespace Xamarin.CommunityToolkit.UI.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.Converters
{
    internal static class NamespaceMarker
    {
    }
}
