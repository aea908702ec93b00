// Stands in for Xamarin.CommunityToolkit.Helpers.XCT, the toolkit's initializer.
namespace Xamarin.CommunityToolkit.Helpers
{
    /// <summary>
    /// Toolkit initializer the modules call to make sure this assembly is loaded.
    /// </summary>
    public static class XCT
    {
        /// <summary>
        /// Loads the toolkit; calling any member of this class already does that, so there is
        /// nothing more to set up here.
        /// </summary>
        public static void Init()
        {
        }
    }
}
