// Stands in for Syncfusion.XForms.Buttons.SfSwitch and its VisualType values.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// On/off switch: hosts a Xamarin.Forms <see cref="Switch"/> kept in step with <see cref="IsOn"/>.
    /// </summary>
    public class SfSwitch : ContentView
    {
        /// <summary>Bindable <see cref="IsOn"/>, two-way by default.</summary>
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool), typeof(SfSwitch), false, BindingMode.TwoWay);

        /// <summary>Bindable <see cref="VisualType"/>.</summary>
        public static readonly BindableProperty VisualTypeProperty =
            BindableProperty.Create(nameof(VisualType), typeof(VisualType), typeof(SfSwitch), VisualType.Default);

        /// <summary>
        /// Creates the switch with its inner toggle.
        /// </summary>
        public SfSwitch()
        {
            var toggle = new Switch();
            toggle.SetBinding(Switch.IsToggledProperty, new Binding(nameof(IsOn), BindingMode.TwoWay, source: this));
            Content = toggle;
        }

        /// <summary>Whether the switch is on.</summary>
        public bool IsOn
        {
            get => (bool)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        /// <summary>Platform look of the switch.</summary>
        public VisualType VisualType
        {
            get => (VisualType)GetValue(VisualTypeProperty);
            set => SetValue(VisualTypeProperty, value);
        }
    }

    /// <summary>
    /// Platform looks of the switch.
    /// </summary>
    public enum VisualType
    {
        /// <summary>The look of the running platform.</summary>
        Default,
        /// <summary>iOS look.</summary>
        Cupertino,
        /// <summary>Android look.</summary>
        Material
    }
}
