namespace Xamarin.CommunityToolkit.Initializer
{
    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Any call to XCT.Init forces the toolkit assembly to load before bridator controls are used.
        /// </summary>
        public void CallInit() => Xamarin.CommunityToolkit.Helpers.XCT.Init();
    }
}
