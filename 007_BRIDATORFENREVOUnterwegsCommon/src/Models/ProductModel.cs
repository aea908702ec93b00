/*
 * Base type for products shown together, holding their display texts as overridable properties and
 * giving each product a sort rank.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class ProductModel
    {
        /// <summary>
        /// Returns 1 for a vignette SoldProductModel, 2 for any other SoldProductModel, 3 for
        /// PostPayConfigModel and 4 otherwise. The exact GetType() comparison means a subclass of
        /// either type gets 4.
        /// </summary>
        public int ProductTypeOrder()
        {
            if (GetType() == typeof(SoldProductModel))
            {
                if ((this as SoldProductModel).IsVignette)
                {
                    return 1;
                }
                else
                {
                    return 2;
                }
            }
            else if (GetType() == typeof(PostPayConfigModel))
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }
        public virtual string IconSource { get; set; }

        /// <inheritdoc/>
        public virtual string LicensePlateNumber { get; set; }

        /// <inheritdoc/>
        public virtual string ValidityText { get; set; }

        /// <inheritdoc/>
        public virtual string StatusText { get; set; }

        /// <inheritdoc/>
        public virtual string ProductName { get; set; }

        /// <inheritdoc/>
        public virtual string ProductInfo { get; set; }
    }
}
