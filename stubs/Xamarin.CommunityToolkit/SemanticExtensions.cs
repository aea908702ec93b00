// Stands in for Xamarin.CommunityToolkit.Extensions' semantic (screen reader) helpers.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Extensions
{
    /// <summary>
    /// Screen reader helpers for elements.
    /// </summary>
    public static class SemanticExtensions
    {
        /// <summary>
        /// Moves the focus (and so the screen reader) to <paramref name="element"/>.
        /// </summary>
        public static void SetSemanticFocus(this VisualElement element) => element.Focus();
    }
}
