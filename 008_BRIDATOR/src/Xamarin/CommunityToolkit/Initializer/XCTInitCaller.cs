using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    /// <summary>
    /// Wraps the toolkit's static initializer so a call to it is made from this assembly.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Call this to force initialization of XCT.
        /// </summary>
        public void CallInit() => XCT.Init();
    }
}
