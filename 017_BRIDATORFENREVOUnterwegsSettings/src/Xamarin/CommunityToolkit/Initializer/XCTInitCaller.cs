namespace Xamarin.CommunityToolkit.Initializer
{
    /// <summary>
    /// Calling CallInit runs the toolkit's XCT.Init once, before bridator helpers are used.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        public void CallInit() => Xamarin.CommunityToolkit.Helpers.XCT.Init();
    }
}
