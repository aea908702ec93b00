/*
 * A tappable menu header that shows one of two captions and an open or close icon, depending on a
 * bindable expanded flag, and keeps the screen-reader name and hint in step. A tap flips the flag.
 * Any change to the flag or to either caption goes through the OnPropertyChanged override, which
 * updates the label and icons first and then the accessibility texts, because those read the
 * label.
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuExpander : ContentView
    {
        public static readonly BindableProperty CollapsedTextProperty = BindableProperty.Create(nameof(CollapsedText), typeof(string), typeof(MenuExpander), null, BindingMode.TwoWay);

        public static readonly BindableProperty ExpandedTextProperty = BindableProperty.Create(nameof(ExpandedText), typeof(string), typeof(MenuExpander), null, BindingMode.TwoWay);

        /// <summary>
        /// All three properties bind two-way, so a toggle made inside the control is written back
        /// to whatever is bound to it.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(MenuExpander), null, BindingMode.TwoWay);

        public MenuExpander()
        {
            this.InitializeComponent();
            // The label must be set before the accessibility texts, because the accessible name is
            // copied from the label's text.
            this.UpdateControl();
            this.SetAccessibilityTexts();
        }

        public string CollapsedText
        {
            get => (string)GetValue(CollapsedTextProperty);
            set
            {
                // Ordinal comparison means a value that differs only in letter case still counts
                // as a change and refreshes the view.
                if (string.Equals(this.CollapsedText, value, StringComparison.Ordinal)) return;

                SetValue(CollapsedTextProperty, value);
                this.OnPropertyChanged(nameof(CollapsedText));
            }
        }

        public string ExpandedText
        {
            get => (string)GetValue(ExpandedTextProperty);
            set
            {
                if (string.Equals(this.ExpandedText, value, StringComparison.Ordinal)) return;

                SetValue(ExpandedTextProperty, value);
                this.OnPropertyChanged(nameof(ExpandedText));
            }
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set
            {
                // Returning on an equal value stops a two-way binding from echoing the same state
                // back and refreshing again.
                if (this.IsExpanded == value) return;

                SetValue(IsExpandedProperty, value);
                this.OnPropertyChanged(nameof(IsExpanded));
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A binding that sets the bindable property directly skips the CLR setters but still
            // arrives here by property name, so the view refreshes either way.
            if (propertyName == nameof(this.IsExpanded) || propertyName == nameof(this.ExpandedText) || propertyName == nameof(this.CollapsedText))
            {
                this.UpdateControl();
                this.SetAccessibilityTexts();
            }
        }

        private void SetAccessibilityTexts()
        {
            var doubleClickText = this.IsExpanded ? Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.AccessibilityDoubleClickToCollapse) : Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.AccessibilityDoubleClickToExpand);
            var buttonText = Helpers.TranslationHelper.GetResource(RESX.TranslationKeys.AccessibilityButton);

            // The accessible name mirrors the visible caption, and the help text joins the button
            // role word and the tap hint with a comma.
            Xamarin.Forms.AutomationProperties.SetName(this, _informationLabel.Text);
            Xamarin.Forms.AutomationProperties.SetHelpText(this, buttonText + ", " + doubleClickText);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Going through the setter refreshes the view, and a two-way binding passes the new
            // state back to bridator source.
            this.IsExpanded = !this.IsExpanded;
        }

        private void UpdateControl()
        {
            // Example: when IsExpanded is false, the label shows CollapsedText and only the open
            // icon is visible; when it is true, the label shows ExpandedText with the close icon.
            _informationLabel.Text = this.IsExpanded ? this.ExpandedText : this.CollapsedText;

            _iconClose.IsVisible = this.IsExpanded;
            _iconOpen.IsVisible = !this.IsExpanded;
        }
    }
}
