/*
 * Calls the Xamarin Community Toolkit's XCT.Init through a single instance method.
 */
using Xamarin.CommunityToolkit.Helpers;

namespace Xamarin.CommunityToolkit.Initializer
{
    /// <summary>
    /// Xamarin.CommunityToolkit initializer class.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        public void CallInit()
        {
            XCT.Init();
        }
    }
}
