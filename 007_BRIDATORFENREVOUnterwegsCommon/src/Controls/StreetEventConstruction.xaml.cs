/*
 * A construction-site street event control shows ramp closures, average speed, roadwork duration,
 * current delay and future delay. Each value arrives through a two-way bindable property whose
 * setter skips equal values, stores the new one and raises a change notification. The
 * OnPropertyChanged override matches the changed name to the right child element, copies the text
 * across and hides that element when the value is null, empty or whitespace. The speed and delay
 * rows share one container, which stays visible while either of them has text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreetEventConstruction : StreetEventBase 
    {
        public StreetEventConstruction() 
        {
            // Builds the child elements that OnPropertyChanged writes to, so their references are
            // set before any property value reaches the override.
            InitializeComponent();
        }

        public static readonly BindableProperty RampTextsProperty = BindableProperty.Create(nameof(RampTexts), typeof(IEnumerable<string>), typeof(StreetEventConstruction), null, BindingMode.TwoWay);
        public IEnumerable<string> RampTexts
        {
            get => (IEnumerable<string>)GetValue(RampTextsProperty);
            set
            {
                // Static object.Equals compares the sequences by reference unless their type
                // overrides Equals, so a new list with the same items still rebinds the layout.
                if (Equals(RampTexts, value))
                    return;
                SetValue(RampTextsProperty, value);
                // CallerMemberName passes "RampTexts", which equals
                // RampTextsProperty.PropertyName, so the override takes the closures branch.
                // Values pushed by a binding go straight to SetValue and skip this setter.
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty AverageSpeedTextProperty = BindableProperty.Create(nameof(AverageSpeedText), typeof(string), typeof(StreetEventConstruction), null, BindingMode.TwoWay);
        public string AverageSpeedText
        {
            get => (string)GetValue(AverageSpeedTextProperty);
            set
            {
                // Ordinal comparison treats two nulls as equal, and strings that differ only in
                // case as different.
                if (string.Equals(AverageSpeedText, value, StringComparison.Ordinal))
                    return;
                SetValue(AverageSpeedTextProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty RoadworkDurationTextProperty = BindableProperty.Create(nameof(RoadworkDurationText), typeof(string), typeof(StreetEventConstruction), null, BindingMode.TwoWay);
        public string RoadworkDurationText
        {
            get => (string)GetValue(RoadworkDurationTextProperty);
            set
            {
                if (string.Equals(RoadworkDurationText, value, StringComparison.Ordinal))
                    return;
                SetValue(RoadworkDurationTextProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty DelayTextProperty = BindableProperty.Create(nameof(DelayText), typeof(string), typeof(StreetEventConstruction), null, BindingMode.TwoWay);
        public string DelayText
        {
            get => (string)GetValue(DelayTextProperty);
            set
            {
                if (string.Equals(DelayText, value, StringComparison.Ordinal))
                    return;
                SetValue(DelayTextProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty FutureDelayTextProperty = BindableProperty.Create(nameof(FutureDelayText), typeof(string), typeof(StreetEventConstruction), null, BindingMode.TwoWay);
        public string FutureDelayText
        {
            get => (string)GetValue(FutureDelayTextProperty);
            set
            {
                if (string.Equals(FutureDelayText, value, StringComparison.Ordinal))
                    return;
                SetValue(FutureDelayTextProperty, value);
                OnPropertyChanged();
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:Identifiers should not match keywords", Justification = "Param")]
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The property names decide which branch runs; names that match none of the five
            // branches only reach the base class.
            if (propertyName == RampTextsProperty.PropertyName)
            {
                BindableLayout.SetItemsSource(_closures, RampTexts);
                // A null sequence gives null and an empty one gives false, so both hide the
                // closures list.
                _closures.IsVisible = RampTexts?.Any() == true;
            }
            else if (propertyName == AverageSpeedTextProperty.PropertyName)
            {
                _speed.MessageText1 = AverageSpeedText;
                _speed.IsVisible = !string.IsNullOrWhiteSpace(AverageSpeedText);
                // Example: with AverageSpeedText "  " and DelayText "5 min", the speed row is
                // hidden but the shared container stays visible for the delay row.
                _delaySpeedContainer.IsVisible = !string.IsNullOrWhiteSpace(AverageSpeedText) || !string.IsNullOrWhiteSpace(DelayText);
            }
            else if (propertyName == RoadworkDurationTextProperty.PropertyName)
            {
                _duration.MessageText1 = RoadworkDurationText;
                _duration.IsVisible = !string.IsNullOrWhiteSpace(RoadworkDurationText);
            }
            else if (propertyName == DelayTextProperty.PropertyName)
            {
                // The delay text goes into MessageText2, while the other rows use MessageText1.
                _delay.MessageText2 = DelayText;
                _delay.IsVisible = !string.IsNullOrWhiteSpace(DelayText);
                // This repeats the container check from the speed branch, so a change to either
                // value re-evaluates the shared container.
                _delaySpeedContainer.IsVisible = !string.IsNullOrWhiteSpace(AverageSpeedText) || !string.IsNullOrWhiteSpace(DelayText);
            }
            else if (propertyName == FutureDelayTextProperty.PropertyName)
            {
                _futureDelay.MessageText1 = FutureDelayText;
                // The future delay row is not part of the shared container, so only its own
                // visibility changes here.
                _futureDelay.IsVisible = !string.IsNullOrWhiteSpace(FutureDelayText);
            }
        }
    }
}
