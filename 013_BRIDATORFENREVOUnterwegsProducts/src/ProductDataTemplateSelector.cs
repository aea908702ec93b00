namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;

/// <summary>
/// Template selector for showing different templates for different items in products <see cref="CollectionView"/>.
/// </summary>
public class ProductDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Gets or sets the sold product template.
    /// </summary>
    /// <value>
    /// The sold product template.
    /// </value>
    public DataTemplate SoldProductTemplate { get; set; }

    /// <summary>
    /// Gets or sets the post pay config template.
    /// </summary>
    /// <value>
    /// The post pay config template.
    /// </value>
    public DataTemplate PostPayConfigTemplate { get; set; }


    /// <summary>
    /// When implemented in a derived class, returns an object used to display data.
    /// </summary>
    /// <param name="item">The data object for which to select the template.</param>
    /// <param name="container">The object instance that is going to use the returned template.</param>
    /// <returns>
    /// An object used to display the data.
    /// </returns>
    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        // Exact type match, so a subclass of SoldProductModel gets no template from this check.
        if (item.GetType() == typeof(SoldProductModel))
            return SoldProductTemplate;

        // Checked only after the sold-product test, and also an exact match; subclasses fall
        // through.
        if (item.GetType() == typeof(PostPayConfigModel))
            return PostPayConfigTemplate;

        // Any other item type, including unmatched subclasses, gets no template.
        return null;
    }
}
