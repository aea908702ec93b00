/*
 * Extends the Xamarin.Forms ContentPresenter with a bindable boolean flag named for hiding from
 * the semantic tree; the CLR property reads and writes it through the bindable property system.
 */
using System.ComponentModel.DataAnnotations;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    public class CustomContentPresenter : ContentPresenter
    {
        public bool IsHiddenFromSemanticTree
        {
            get
            {
                // Reads through the bindable property, so a value set by a binding or style is
                // what this returns.
                return (bool)GetValue(IsHiddenFromSemanticTreeProperty);
            }

            set
            {
                // Returns early when the value is unchanged, so no store and no change
                // notification happen.
                if ((bool)GetValue(IsHiddenFromSemanticTreeProperty) == value)
                {
                    return;
                }

                SetValue(IsHiddenFromSemanticTreeProperty, value);

                // Raises notification under the CLR property name after the stored value has
                // changed.
                OnPropertyChanged(nameof(IsHiddenFromSemanticTree));
            }
        }

        /// <summary>
        /// Bindings default to one-way: the flag follows bridator source, and changes made on the view
        /// do not flow back.
        /// </summary>
        public static readonly BindableProperty IsHiddenFromSemanticTreeProperty = BindableProperty.Create(
            propertyName: nameof(IsHiddenFromSemanticTree),
            returnType: typeof(bool),
            declaringType: typeof(CustomContentPresenter),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
    }
}
