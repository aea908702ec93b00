namespace Xamarin.CommunityToolkit.Initializer
{
    using Xamarin.CommunityToolkit.Helpers;

    /// <summary>
    /// Class XCTInitCaller.
    /// </summary>
    internal sealed class XCTInitCaller
    {
        /// <summary>
        /// Compile-time call to attach the XCT Controls to the project (can't be deleted, else functionality would be lost).
        /// </summary>
        public void CallInit()
        {
            // The call references the toolkit assembly, keeping bridator controls available to XAML.
            XCT.Init();
        }
    }
}
