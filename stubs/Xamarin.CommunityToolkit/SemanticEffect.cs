// Stands in for Xamarin.CommunityToolkit.Effects.SemanticEffect and its SemanticInclusion values.
using Xamarin.Forms;
using Xamarin.CommunityToolkit.Effects.Semantic;

namespace Xamarin.CommunityToolkit.Effects
{
    /// <summary>
    /// Attached property that takes an element (and its children) into or out of the screen
    /// reader's tree.
    /// </summary>
    public static class SemanticEffect
    {
        /// <summary>
        /// How the element takes part in the accessibility tree; Include and the Exclude values set
        /// <see cref="AutomationProperties.IsInAccessibleTreeProperty"/> to match.
        /// </summary>
        public static readonly BindableProperty SemanticInclusionProperty =
            BindableProperty.CreateAttached("SemanticInclusion", typeof(SemanticInclusion), typeof(SemanticEffect),
                SemanticInclusion.Default, propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((SemanticInclusion)newValue != SemanticInclusion.Default)
                        bindable.SetValue(AutomationProperties.IsInAccessibleTreeProperty,
                            (SemanticInclusion)newValue == SemanticInclusion.Include);
                });

        /// <summary>Gets how the element takes part in the accessibility tree.</summary>
        public static SemanticInclusion GetSemanticInclusion(BindableObject view) =>
            (SemanticInclusion)view.GetValue(SemanticInclusionProperty);

        /// <summary>Sets how the element takes part in the accessibility tree.</summary>
        public static void SetSemanticInclusion(BindableObject view, SemanticInclusion value) =>
            view.SetValue(SemanticInclusionProperty, value);
    }
}

namespace Xamarin.CommunityToolkit.Effects.Semantic
{
    /// <summary>
    /// Ways an element takes part in the accessibility tree.
    /// </summary>
    public enum SemanticInclusion
    {
        /// <summary>As the platform decides.</summary>
        Default,
        /// <summary>The element is read.</summary>
        Include,
        /// <summary>The element itself is not read.</summary>
        Exclude,
        /// <summary>Neither the element nor its children are read.</summary>
        ExcludeWithChildren
    }
}
