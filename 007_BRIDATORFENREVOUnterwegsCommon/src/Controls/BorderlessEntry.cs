/*
 * Adds a bindable TextStyle property to the Xamarin.Forms entry. When TextStyle changes to a style
 * targeting Label, each of its setter values is copied by reflection onto this entry's property of
 * the same name.
 */
using System;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public class BorderlessEntry : Entry
    {
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(Style), typeof(BorderlessEntry), null, propertyChanged: null);

        public BorderlessEntry()
        {
        }

        public Style TextStyle
        {
            get
            {
                return (Style)GetValue(TextStyleProperty);
            }
            set
            {
                // An equal style returns early, so the setter values are not re-applied.
                if (object.Equals(TextStyle, value))
                    return;

                SetValue(TextStyleProperty, value);
                OnPropertyChanged(nameof(TextStyle));
            }
        }

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextStyleProperty.PropertyName)
            {

                // Styles targeting any type other than Label are ignored.
                if (TextStyle != null && TextStyle.TargetType == typeof(Label))
                {
                    foreach (Setter Item in TextStyle.Setters)
                    {
                        // Matching is by property name only; a Label property this control lacks
                        // yields null and is skipped.
                        var property = GetType().GetProperty(Item.Property.PropertyName);
                        property?.SetValue(this, Item.Value);
                    }
                }
            }
        }
    }
}
