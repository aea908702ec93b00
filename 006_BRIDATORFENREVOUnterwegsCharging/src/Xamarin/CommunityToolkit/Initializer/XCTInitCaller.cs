using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer;

internal sealed class XCTInitCaller
{
    public void CallInit()
    {
        // Starts the community toolkit before any of bridator features are used.
        XCT.Init();
    }
}
