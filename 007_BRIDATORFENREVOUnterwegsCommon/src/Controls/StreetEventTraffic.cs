/*
 * A traffic panel for a street event, with tunnel texts, average speed, delay, diversion,
 * redirection and a last-updated line. Each setter stores its value through its BindableProperty
 * and then raises change notifications. The overridden OnPropertyChanged picks a branch by
 * property name, copies the new value into a child view and recomputes which views are visible.
 * The divider depends on five of the six texts, but not on the last-updated text. Diversion and
 * redirection share one view, whose text comes from GetRedirectionText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreetEventTraffic : StreetEventBase
    {
        public StreetEventTraffic()
        {
            // Creates the child views that OnPropertyChanged writes to, so it must run before any
            // property is set on the control.
            InitializeComponent();
        }

        /// <summary>
        /// <see cref="BindableProperty" /> for <see cref="TunnelTexts" />.
        /// </summary>
        public static readonly BindableProperty TunnelTextsProperty = BindableProperty.Create(
            nameof(TunnelTexts),
            typeof(IEnumerable<string>),
            typeof(StreetEventTraffic),
            null);

        public IEnumerable<string> TunnelTexts
        {
            get => (IEnumerable<string>)GetValue(TunnelTextsProperty);
            set
            {
                // Equals compares the sequence object, not bridator items: a new collection with the
                // same texts counts as a change, and items changed inside the same instance raise
                // nothing.
                if (Equals(TunnelTexts, value))
                {
                    return;
                }

                // IsDividerVisible is computed and has no change event of its own, so it is raised
                // after SetValue; raising it earlier would let bindings read the old visibility.
                SetValue(TunnelTextsProperty, value);

                OnPropertyChanged(nameof(IsDividerVisible));
                OnPropertyChanged(nameof(TunnelTexts));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty" /> for <see cref="AverageSpeedText" />.
        /// </summary>
        public static readonly BindableProperty AverageSpeedTextProperty = BindableProperty.Create(
            nameof(AverageSpeedText),
            typeof(string),
            typeof(StreetEventTraffic),
            null);

        public string AverageSpeedText
        {
            get => (string)GetValue(AverageSpeedTextProperty);
            set
            {
                // With an ordinal comparison, null equals null and "a" differs from "A". Setting
                // the current value again raises nothing.
                if (string.Equals(AverageSpeedText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(AverageSpeedTextProperty, value);

                OnPropertyChanged(nameof(IsDividerVisible));
                OnPropertyChanged(nameof(AverageSpeedText));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty" /> for <see cref="DelayText" />.
        /// </summary>
        public static readonly BindableProperty DelayTextProperty = BindableProperty.Create(
            nameof(DelayText),
            typeof(string),
            typeof(StreetEventTraffic),
            null);

        public string DelayText
        {
            get => (string)GetValue(DelayTextProperty);
            set
            {
                // Same pattern as AverageSpeedText: an unchanged value returns early, and a change
                // also raises IsDividerVisible because the delay text feeds it.
                if (string.Equals(DelayText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DelayTextProperty, value);

                OnPropertyChanged(nameof(IsDividerVisible));
                OnPropertyChanged(nameof(DelayText));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty" /> for <see cref="DiversionText" />.
        /// </summary>
        public static readonly BindableProperty DiversionTextProperty = BindableProperty.Create(
            nameof(DiversionText),
            typeof(string),
            typeof(StreetEventTraffic),
            null);

        public string DiversionText
        {
            get => (string)GetValue(DiversionTextProperty);
            set
            {
                // Diversion and redirection are compared one at a time here, but both feed the
                // same view; see the shared branch in OnPropertyChanged.
                if (string.Equals(DiversionText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(DiversionTextProperty, value);

                OnPropertyChanged(nameof(IsDividerVisible));
                OnPropertyChanged(nameof(DiversionText));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty" /> for <see cref="RedirectionText" />.
        /// </summary>
        public static readonly BindableProperty RedirectionTextProperty = BindableProperty.Create(
            nameof(RedirectionText),
            typeof(string),
            typeof(StreetEventTraffic),
            null);

        public string RedirectionText
        {
            get => (string)GetValue(RedirectionTextProperty);
            set
            {
                if (string.Equals(RedirectionText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(RedirectionTextProperty, value);

                OnPropertyChanged(nameof(IsDividerVisible));
                OnPropertyChanged(nameof(RedirectionText));
            }
        }

        /// <summary>
        /// <see cref="BindableProperty" /> for <see cref="LastUpdatedText" />.
        /// </summary>
        public static readonly BindableProperty LastUpdatedTextProperty = BindableProperty.Create(
            nameof(LastUpdatedText),
            typeof(string),
            typeof(StreetEventTraffic),
            null);

        public string LastUpdatedText
        {
            get => (string)GetValue(LastUpdatedTextProperty);
            set
            {
                if (string.Equals(LastUpdatedText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(LastUpdatedTextProperty, value);

                // Only LastUpdatedText is raised here, because IsDividerVisible does not read this
                // property.
                OnPropertyChanged(nameof(LastUpdatedText));
            }
        }

        /// <summary>
        /// Empty or whitespace-only text counts as absent, and a null or empty tunnel sequence
        /// counts as absent. For example, no tunnels, speed "  " and delay "5 min" give true,
        /// through the delay alone. Any() enumerates the tunnel sequence each time this is read.
        /// </summary>
        public bool IsDividerVisible =>
            TunnelTexts?.Any() == true
            || !string.IsNullOrWhiteSpace(AverageSpeedText)
            || !string.IsNullOrWhiteSpace(DelayText)
            || !string.IsNullOrWhiteSpace(RedirectionText)
            || !string.IsNullOrWhiteSpace(DiversionText);

        /// <summary>
        /// BindableObject calls this override both for the setters' explicit calls and for changes
        /// made through SetValue. A value that arrives through a binding therefore still reaches
        /// the child views. Names that match no branch, such as IsDividerVisible, only reach the
        /// base call.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TunnelTextsProperty.PropertyName)
            {
                // A null TunnelTexts clears the generated items, and the visibility check below
                // then hides the container.
                BindableLayout.SetItemsSource(_closures, TunnelTexts);

                _closures.IsVisible = TunnelTexts?.Any() == true;

                _divider.IsVisible = IsDividerVisible;
            }
            else if (propertyName == AverageSpeedTextProperty.PropertyName)
            {
                _speed.MessageText1 = AverageSpeedText;

                _speed.IsVisible = !string.IsNullOrWhiteSpace(AverageSpeedText);

                // The shared speed and delay container is visible while either text has content.
                // It is recomputed in both the speed and delay branches, since either change can
                // flip it.
                _delaySpeedContainer.IsVisible = !string.IsNullOrWhiteSpace(AverageSpeedText) || !string.IsNullOrWhiteSpace(DelayText);

                _divider.IsVisible = IsDividerVisible;
            }
            else if (propertyName == DelayTextProperty.PropertyName)
            {
                _delay.MessageText2 = DelayText;

                _delay.IsVisible = !string.IsNullOrWhiteSpace(DelayText);

                _delaySpeedContainer.IsVisible = !string.IsNullOrWhiteSpace(AverageSpeedText) || !string.IsNullOrWhiteSpace(DelayText);

                _divider.IsVisible = IsDividerVisible;
            }
            else if (propertyName == RedirectionTextProperty.PropertyName || propertyName == DiversionTextProperty.PropertyName)
            {
                // Both names lead here because one view shows diversion and redirection together,
                // so a change to either rebuilds the combined text from both current values.
                _redirection.MessageText2 = GetRedirectionText();

                _redirection.IsVisible = !string.IsNullOrWhiteSpace(DiversionText) || !string.IsNullOrWhiteSpace(RedirectionText);

                _divider.IsVisible = IsDividerVisible;
            }
            else if (propertyName == LastUpdatedTextProperty.PropertyName)
            {
                _lastUpdatedLabel.Text = LastUpdatedText;

                // Whitespace-only text hides the label even though the text is still assigned.
                _lastUpdatedLabel.IsVisible = !string.IsNullOrWhiteSpace(LastUpdatedText);
            }
        }

        /// <summary>
        /// Builds the combined text, with diversion first and redirection second. A line break is
        /// added only when both have content.
        /// </summary>
        private string GetRedirectionText()
        {
            var containsDiversionText = !string.IsNullOrWhiteSpace(DiversionText);
            var containsRedirectionText = !string.IsNullOrWhiteSpace(RedirectionText);

            var sb = new StringBuilder();

            // Whitespace-only values count as absent, so diversion "  " with redirection "B" gives
            // just "B".
            if (containsDiversionText)
            {
                sb.Append(DiversionText);
            }

            if (containsDiversionText && containsRedirectionText)
            {
                // AppendLine adds Environment.NewLine, so diversion "A" with redirection "B" gives
                // "A", a newline, then "B".
                sb.AppendLine();
            }

            if (containsRedirectionText)
            {
                sb.Append(RedirectionText);
            }

            // When both are absent the result is an empty string, and the caller hides the view in
            // that case.
            return sb.ToString();
        }
    }
}
