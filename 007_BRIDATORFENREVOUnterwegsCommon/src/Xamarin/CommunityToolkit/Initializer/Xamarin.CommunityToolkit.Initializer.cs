using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    // ReSharper disable once UnusedType.Global
    internal sealed class XCTInitCaller
    {
        // ReSharper disable once UnusedMember.Global
        public void CallInit()
        {
            // Called only to reference the toolkit so bridator assemblies are kept and initialized.
            XCT.Init();
        }
    }
}
