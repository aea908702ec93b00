/*
 * Registers the bindable properties of the TrafficInformationBox content view, so pages can feed
 * it delay, timing, icon, notification and link data through Xamarin.Forms bindings. Every
 * property defaults to two-way binding, so a value the control sets flows back to its bound
 * source.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    public partial class TrafficInformationBox : ContentView
    {
        /// <summary>
        /// Properties created without a default value start at their type's default: null for this
        /// string and 0 for the int properties such as Delay, NormalTime and NotificationCount.
        /// </summary>
        public static readonly BindableProperty DelayIconProperty =
        BindableProperty.Create(nameof(DelayIcon), typeof(string), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DelayIconStyleProperty =
        BindableProperty.Create(nameof(DelayIconStyle), typeof(Style), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DelayMessageProperty =
        BindableProperty.Create(nameof(DelayMessage), typeof(string), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// No validation or coercion callback is registered, so Delay and NormalTime keep any int
        /// they are given, negative values included.
        /// </summary>
        public static readonly BindableProperty DelayProperty =
        BindableProperty.Create(nameof(Delay), typeof(int), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty DrivingInformationTitleProperty =
        BindableProperty.Create(nameof(DrivingInformationTitle), typeof(string), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// The positional arguments are default value then binding mode, so this box shows bridator
        /// announcement preview by default until a binding sets it false.
        /// </summary>
        public static readonly BindableProperty HasAnnouncementForPreviewProperty =
        BindableProperty.Create(nameof(HasAnnouncementForPreview), typeof(bool), typeof(TrafficInformationBox), true, BindingMode.TwoWay);

        public static readonly BindableProperty IconSourceProperty =
        BindableProperty.Create(nameof(IconSource), typeof(string), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// This flag and the hyperlink button flag both default to true, so the hint shows until a
        /// binding sets it false.
        /// </summary>
        public static readonly BindableProperty IsDelayHintVisibleProperty =
        BindableProperty.Create(nameof(IsDelayHintVisible), typeof(bool), typeof(TrafficInformationBox), true, BindingMode.TwoWay);

        public static readonly BindableProperty IsHyperlinkButtonVisibleProperty =
        BindableProperty.Create(nameof(IsHyperlinkButtonVisible), typeof(bool), typeof(TrafficInformationBox), true, BindingMode.TwoWay);

        /// <summary>
        /// The command stays null until a binding supplies one.
        /// </summary>
        public static readonly BindableProperty LinkButtonCommandProperty =
        BindableProperty.Create(nameof(LinkButtonCommand), typeof(ICommand), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty NormalTimeProperty =
        BindableProperty.Create(nameof(NormalTime), typeof(int), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty NotificationCountProperty =
        BindableProperty.Create(nameof(NotificationCount), typeof(int), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Sign is typed as Style, like DelayIconStyle, so a binding must supply a Style object
        /// rather than text.
        /// </summary>
        public static readonly BindableProperty SignProperty =
        BindableProperty.Create(nameof(Sign), typeof(Style), typeof(TrafficInformationBox), defaultBindingMode: BindingMode.TwoWay);
    }
}
