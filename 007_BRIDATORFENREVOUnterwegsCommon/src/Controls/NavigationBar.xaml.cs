/*
 * Implements a reusable previous/next navigation bar with an optional feedback icon, configured by
 * the hosting page through bindable properties. Each CLR property wrapper ignores writes equal to
 * the current value; otherwise it stores the value with SetValue and raises a change notification.
 * The OnPropertyChanged override then pushes the new value onto the named child controls: labels,
 * arrow images, stacks and the feedback icon. Taps on the three areas run the matching bound
 * command with the shared CommandParameter. Next and previous taps also report a usage event to
 * the analytics service resolved at construction, but only when Origin is non-blank.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : ContentView
    {
        /// <summary>
        /// The command parameter property.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        /// The feedback command property.
        /// </summary>
        public static readonly BindableProperty FeedbackCommandProperty = BindableProperty.Create("FeedbackCommand", typeof(ICommand), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        /// The hide next command property.
        /// </summary>
        public static readonly BindableProperty HideNextCommandProperty = BindableProperty.Create("HideNextCommand", typeof(bool), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        /// The hide previous command property.
        /// </summary>
        public static readonly BindableProperty HidePreviousCommandProperty = BindableProperty.Create("HidePreviousCommand", typeof(bool), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        ///     The next command property.
        /// </summary>
        public static readonly BindableProperty NextCommandProperty = BindableProperty.Create("NextCommand", typeof(ICommand), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        ///     The next text property.
        /// </summary>
        public static readonly BindableProperty NextTextProperty = BindableProperty.Create("NextText", typeof(string), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        ///     The origin property.
        /// </summary>
        public static readonly BindableProperty OriginProperty = BindableProperty.Create("Origin", typeof(string), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        ///     The previous command property.
        /// </summary>
        public static readonly BindableProperty PreviousCommandProperty = BindableProperty.Create("PreviousCommand", typeof(ICommand), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        ///     The previous text property.
        /// </summary>
        public static readonly BindableProperty PreviousTextProperty = BindableProperty.Create("PreviousText", typeof(string), typeof(NavigationBar), null, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        ///     The show command icons property.
        /// </summary>
        public static readonly BindableProperty ShowCommandIconsProperty = BindableProperty.Create("ShowCommandIcons", typeof(bool), typeof(NavigationBar), true, BindingMode.TwoWay, null, null, null, null);

        /// <summary>
        /// Analytics sink used only by the next and previous tap handlers; it is resolved once per
        /// instance because the control has only a parameterless constructor.
        /// </summary>
        private readonly IMatomoAnalyticsDecorator _matomoAnalytics;

        public NavigationBar()
        {
            // InitializeComponent must run before any property change reaches the override,
            // because the override writes to named children such as LabelNext that exist only
            // after this call.
            InitializeComponent();
            // Resolving from the static Prism container requires the container to be initialised
            // and IMatomoAnalyticsDecorator to be registered before the first bar is built.
            _matomoAnalytics = ContainerLocator.Container.Resolve<IMatomoAnalyticsDecorator>();
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set
            {
                // Equals(object, object) uses reference or overridden equality, so assigning the
                // same parameter object again raises no notification.
                if (Equals(CommandParameter, value))
                {
                    return;
                }

                SetValue(CommandParameterProperty, value);
                OnPropertyChanged(nameof(CommandParameter));
            }
        }

        public ICommand FeedbackCommand
        {
            get => (ICommand)GetValue(FeedbackCommandProperty);
            set
            {
                if (Equals(FeedbackCommand, value))
                {
                    return;
                }

                SetValue(FeedbackCommandProperty, value);
                OnPropertyChanged(nameof(FeedbackCommand));
            }
        }

        public bool HideNextCommand
        {
            get => (bool)GetValue(HideNextCommandProperty);
            set
            {
                if (HideNextCommand == value)
                {
                    return;
                }

                SetValue(HideNextCommandProperty, value);
                OnPropertyChanged(nameof(HideNextCommand));
            }
        }

        public bool HidePreviousCommand
        {
            get => (bool)GetValue(HidePreviousCommandProperty);
            set
            {
                if (HidePreviousCommand == value)
                {
                    return;
                }

                SetValue(HidePreviousCommandProperty, value);
                OnPropertyChanged(nameof(HidePreviousCommand));
            }
        }

        public ICommand NextCommand
        {
            get => (ICommand)GetValue(NextCommandProperty);
            set
            {
                if (Equals(NextCommand, value))
                {
                    return;
                }

                SetValue(NextCommandProperty, value);
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        public string NextText
        {
            get => (string)GetValue(NextTextProperty);
            set
            {
                // Ordinal comparison means case-only differences count as changes; null equals
                // null, so clearing an already-null text is a no-op.
                if (string.Equals(NextText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(NextTextProperty, value);
                OnPropertyChanged(nameof(NextText));
            }
        }

        public string Origin
        {
            get => (string)GetValue(OriginProperty);
            set
            {
                if (string.Equals(Origin, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(OriginProperty, value);
                OnPropertyChanged(nameof(Origin));
            }
        }

        public ICommand PreviousCommand
        {
            get => (ICommand)GetValue(PreviousCommandProperty);
            set
            {
                if (Equals(PreviousCommand, value))
                {
                    return;
                }

                SetValue(PreviousCommandProperty, value);
                OnPropertyChanged(nameof(PreviousCommand));
            }
        }

        public string PreviousText
        {
            get => (string)GetValue(PreviousTextProperty);
            set
            {
                if (string.Equals(PreviousText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(PreviousTextProperty, value);
                OnPropertyChanged(nameof(PreviousText));
            }
        }

        public bool ShowCommandIcons
        {
            get => (bool)GetValue(ShowCommandIconsProperty);
            set
            {
                if (ShowCommandIcons == value)
                {
                    return;
                }

                SetValue(ShowCommandIconsProperty, value);
                OnPropertyChanged(nameof(ShowCommandIcons));
            }
        }

        /// <summary>
        /// Bindings and XAML attribute values write through SetValue rather than the CLR setters,
        /// and BindableObject.SetValue invokes this override itself. This method is therefore the
        /// one place where property values reach the child controls, and each branch matches on the
        /// bindable property's name.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Only one branch runs per notification. CommandParameter, Origin, NextCommand,
            // PreviousCommand and a null FeedbackCommand have no branch and change no child
            // control.
            if (propertyName == NextTextProperty.PropertyName)
            {
                LabelNext.Text = NextText;
            }
            else if (propertyName == PreviousTextProperty.PropertyName)
            {
                LabelPrevious.Text = PreviousText;
            }
            else if (propertyName == FeedbackCommandProperty.PropertyName && FeedbackCommand != null)
            {
                // Only a non-null command reaches this branch, so setting FeedbackCommand back to
                // null leaves the icon's visibility as it was.
                IconFeedback.IsVisible = true;
            }
            else if (propertyName == ShowCommandIconsProperty.PropertyName)
            {
                // Both arrow images follow the one flag: ShowCommandIcons = false hides the next
                // and previous images together, while their labels are not touched.
                NextImage.IsVisible = ShowCommandIcons;
                PreviousImage.IsVisible = ShowCommandIcons;
            }
            else if (propertyName == HideNextCommandProperty.PropertyName)
            {
                // Disabling the stack also hides bridator label and arrow, because the XAML binds their
                // IsVisible to the stack's IsEnabled.
                NextStack.IsEnabled = !HideNextCommand;
            }
            else if (propertyName == HidePreviousCommandProperty.PropertyName)
            {
                // Same inversion as on the next side: HidePreviousCommand = true gives IsEnabled =
                // false on the previous stack.
                PreviousStack.IsEnabled = !HidePreviousCommand;
            }
        }

        /// <summary>
        /// Feedback taps are not reported to analytics, unlike next and previous taps.
        /// </summary>
        private void FeedbackRecognizer_Tapped(object sender, EventArgs e)
        {
            // A null command makes the tap a no-op; CommandParameter is passed as it is, including
            // null.
            FeedbackCommand?.Execute(CommandParameter);
        }

        private void NextRecognizer_Tapped(object sender, EventArgs e)
        {
            // The command runs before the Origin check, so navigation happens whether or not
            // Origin is set.
            NextCommand?.Execute(CommandParameter);

            // A blank or whitespace Origin, e.g. "  ", skips tracking entirely; Origin is used
            // only as the label inside the event name.
            if (string.IsNullOrWhiteSpace(Origin))
            {
                return;
            }

            // With Origin = "Login" the event name becomes "Navigation bar [Login]: next pressed".
            // An event is sent even when NextCommand was null, because tracking depends only on
            // Origin.
            _matomoAnalytics.TrackEvent(MatomoCategory.Usage, MatomoAction.ButtonClicked, "Navigation bar [" + Origin + "]: next pressed");
        }

        private void PreviousRecognizer_Tapped(object sender, EventArgs e)
        {
            // Mirrors the next handler: the command runs first, then an event ending in "previous
            // pressed" is sent when Origin is non-blank.
            PreviousCommand?.Execute(CommandParameter);

            if (string.IsNullOrWhiteSpace(Origin))
            {
                return;
            }

            _matomoAnalytics.TrackEvent(MatomoCategory.Usage, MatomoAction.ButtonClicked, "Navigation bar [" + Origin + "]: previous pressed");
        }
    }
}
