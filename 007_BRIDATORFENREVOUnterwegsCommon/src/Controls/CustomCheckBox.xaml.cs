/*
 * Wraps an inner check box and a label in one reusable view. Its bindable IsChecked, Text and
 * IsTextVisible values are mirrored onto those inner views, and a screen-reader name and help text
 * on the Control element are kept in step with the text and the checked state. Changes from
 * outside reach the inner views through the OnPropertyChanged override. User changes arrive
 * through the check box's change handler or through a tap, which flips the inner box and so feeds
 * back into IsChecked. Equality checks in the setter and in the override stop the two directions
 * from looping.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <inheritdoc cref="ContentView" />
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomCheckBox : ContentView
    {
        #region Constructor

        /// <summary>
        /// Creates the control and loads bridator layout
        /// </summary>
        public CustomCheckBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Bindable Property for IsChecked
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CustomCheckBox), false, BindingMode.TwoWay);

        /// <summary>
        /// Bindable Property for IsTextVisible
        /// </summary>
        public static readonly BindableProperty IsTextVisibleProperty = BindableProperty.Create(nameof(IsTextVisible), typeof(bool), typeof(CustomCheckBox), true);

        /// <summary>
        /// Bindable Property for Text
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomCheckBox));

        /// <summary>
        /// Boolean if CheckBox is checked
        /// </summary>
        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set
            {
                // Skipping equal values ends the round trip when the inner box's change handler
                // writes back the state it has just received.
                if (IsChecked == value)
                {
                    return;
                }

                SetValue(IsCheckedProperty, value);
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Boolean if Text should shown
        /// </summary>
        public bool IsTextVisible
        {
            get => (bool)GetValue(IsTextVisibleProperty);
            set
            {
                if (IsTextVisible == value)
                {
                    return;
                }

                SetValue(IsTextVisibleProperty, value);
                OnPropertyChanged(nameof(IsTextVisible));
            }
        }

        /// <summary>
        /// The <see cref="string"/> value for the text property.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // Ordinal comparison, so texts that differ only in case still count as a change
                // and reach the label.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        #endregion

        #region Overrides

        /// <inheritdoc/>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Bindings set these properties through SetValue and never call the CLR setters, so
            // the syncing to the inner views has to happen here and not in the setters.
            if (propertyName == TextProperty.PropertyName)
            {
                Label.Text = Text;
                SetAccessibilityText();
            }
            else if (propertyName == IsCheckedProperty.PropertyName)
            {
                // Pushes the value only when the states differ; without this check, a value that
                // came from the inner box would be written straight back to it.
                if (IsChecked != CheckBox.IsChecked)
                {
                    CheckBox.IsChecked = IsChecked;
                    SetAccessibilityText();
                }
            }
            else if (propertyName == IsTextVisibleProperty.PropertyName)
            {
                Label.IsVisible = IsTextVisible;
            }
        }

        #endregion

        #region Event Handler

        private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Copying the inner state out runs the IsChecked setter and the sync in the override.
            IsChecked = CheckBox.IsChecked;
            SetAccessibilityText();
        }

        private void SetAccessibilityText()
        {
            string on_off = IsChecked ? TranslationHelper.GetResource(RESX.TranslationKeys.AccessibilityOn) : TranslationHelper.GetResource(RESX.TranslationKeys.AccessibilityOff);
            // With label text "Save" and the box checked, the name reads "Save, " followed by the
            // translated word for on.
            Control.SetValue(AutomationProperties.NameProperty, $"{Label.Text}, {on_off}");
            Control.SetValue(AutomationProperties.HelpTextProperty, $"{TranslationHelper.GetResource(RESX.TranslationKeys.AccessibilityCheckbox)}");
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Flips only the inner box; IsChecked is updated by the change handler above once the
            // inner box reports the change.
            CheckBox.IsChecked = !CheckBox.IsChecked;
        }

        #endregion
    }
}
