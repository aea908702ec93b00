/*
 * Defines a base content page that adds a bottom sheet, a snack bar, activity indicators and
 * safe-area handling to ordinary page content, with each setting exposed as a bindable property
 * that the XAML template and view models can drive. Every CLR setter compares against the current
 * value and calls SetValue and raises a change notification only when the value really changes.
 * The OnPropertyChanged override watches bottom-sheet visibility and hides the navigation bar
 * while the sheet is open, keeping a private flag so it can restore a bar it hid. OnAppearing
 * reads the iOS safe-area insets before deriving the bottom-sheet padding from them, so the
 * padding depends on that order.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PlatformPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessibleContentPage : ContentPage
    {
        #region Dependency properties

        /// <summary>
        /// The view shown inside the bottom sheet; assigning it through the CLR property also
        /// recomputes BottomSheetPadding.
        /// </summary>
        public static readonly BindableProperty BottomSheetContentProperty = BindableProperty.Create(
                    propertyName: nameof(BottomSheetContent),
                    returnType: typeof(View),
                    declaringType: typeof(AccessibleContentPage),
                    defaultValue: default(View),
                    defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty BottomSheetBackgroundColorProperty = BindableProperty.Create(
            propertyName: nameof(BottomSheetBackgroundColor),
            returnType: typeof(Color),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Margin for the page content, handed to the template as a Thickness and compared side by
        /// side in its setter.
        /// </summary>
        public static readonly BindableProperty ContentMarginProperty = BindableProperty.Create(
            propertyName: nameof(ContentMargin),
            returnType: typeof(Thickness),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty IsActivityIndicatorRunningProperty = BindableProperty.Create(
            propertyName: nameof(IsActivityIndicatorRunning),
            declaringType: typeof(AccessibleContentPage),
            returnType: typeof(bool),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Two-way so the sheet control in the template can write bridator open state back. While
        /// true, the page content is hidden from the semantic tree, so screen readers stay inside
        /// the sheet.
        /// </summary>
        public static readonly BindableProperty IsBottomSheetVisibleProperty = BindableProperty.Create(
            propertyName: nameof(IsBottomSheetVisible),
            returnType: typeof(bool),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsLoadingActivityIndicatorRunningProperty = BindableProperty.Create(
            propertyName: nameof(IsLoadingActivityIndicatorRunning),
            declaringType: typeof(AccessibleContentPage),
            returnType: typeof(bool),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Two-way so the snack bar in the template can write bridator visibility back to the page.
        /// </summary>
        public static readonly BindableProperty IsSnackBarVisibleProperty = BindableProperty.Create(
            propertyName: nameof(IsSnackBarVisible),
            returnType: typeof(bool),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: default(bool),
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Filled in OnAppearing from the iOS safe-area insets; its Bottom value feeds the iOS
        /// branch of SetBottomSheetPadding.
        /// </summary>
        public static readonly BindableProperty SaveAreaInsetsProperty = BindableProperty.Create(
            propertyName: nameof(SaveAreaInsets),
            returnType: typeof(Thickness),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// When true, the OnPropertyChanged override leaves the navigation bar untouched while the
        /// sheet is open.
        /// </summary>
        public static readonly BindableProperty ShowNavigationPageWhenBottomSheetIsVisibleProperty = BindableProperty.Create(
            propertyName: nameof(ShowNavigationPageWhenBottomSheetIsVisible),
            returnType: typeof(bool),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Command passed to the snack bar in the template; SnackBarCommandText, SnackBarMessage
        /// and SnackBarTimeout below supply its label, message and timeout.
        /// </summary>
        public static readonly BindableProperty SnackBarCommandProperty = BindableProperty.Create(
            propertyName: nameof(SnackBarCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: default(ICommand),
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SnackBarCommandTextProperty = BindableProperty.Create(
            propertyName: nameof(SnackBarCommandText),
            returnType: typeof(string),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SnackBarMessageProperty = BindableProperty.Create(
            propertyName: nameof(SnackBarMessage),
            returnType: typeof(string),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: default(string),
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty SnackBarTimeoutProperty = BindableProperty.Create(
            propertyName: nameof(SnackBarTimeout),
            returnType: typeof(int),
            declaringType: typeof(AccessibleContentPage),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Text for the back button's accessibility label; it starts as an empty string rather than
        /// null.
        /// </summary>
        public static BindableProperty BackButtonAccessibilityTextProperty = BindableProperty.Create(
            propertyName: nameof(BackButtonAccessibilityText),
            declaringType: typeof(AccessibleContentPage),
            returnType: typeof(string),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        #endregion
        
        /// <summary>
        /// True only while this page itself hid the navigation bar for an open bottom sheet, so
        /// closing the sheet restores a bar the page had and never adds one it lacked.
        /// </summary>
        private bool _navigationBarIsHidden;

        public AccessibleContentPage()
        {
            // Builds the XAML-defined visual tree, which binds to the properties declared above.
            InitializeComponent();
        }

        public string BackButtonAccessibilityText
        {
            get => (string)GetValue(BackButtonAccessibilityTextProperty);
            set
            {
                // Ordinal comparison, so strings that differ only by case count as a change and
                // are stored.
                if (string.Equals(BackButtonAccessibilityText, value, StringComparison.Ordinal))
                    return;
                SetValue(BackButtonAccessibilityTextProperty, value);
                OnPropertyChanged(nameof(BackButtonAccessibilityText));
            }
        }

        public View BottomSheetContent
        {
            get => (View)GetValue(BottomSheetContentProperty);
            set
            {
                // Equals treats two nulls as equal and otherwise defers to the view's own Equals,
                // so assigning the same view again does nothing.
                if (Equals(BottomSheetContent, value))
                    return;
                SetValue(BottomSheetContentProperty, value);
                // Padding is refreshed before this property's notification is raised. A value that
                // arrives through a binding goes straight to SetValue and skips this setter, so in
                // that case the padding is recomputed only at the next OnAppearing.
                SetBottomSheetPadding();
                OnPropertyChanged(nameof(BottomSheetContent));
            }
        }

        private Thickness _bottomSheetPadding;

        /// <summary>
        /// Plain backing field rather than a bindable property; SetBottomSheetPadding writes it
        /// within this class, and the setter raises its own change notification.
        /// </summary>
        public Thickness BottomSheetPadding
        {
            get => _bottomSheetPadding;
            set
            {
                if (_bottomSheetPadding == value)
                    return;
                _bottomSheetPadding = value;
                OnPropertyChanged(nameof(BottomSheetPadding));
            }
        }

        /// <summary>
        /// Thickness equality compares all four sides, so only a real change to any side is stored.
        /// </summary>
        public Thickness ContentMargin
        {
            get => (Thickness)GetValue(ContentMarginProperty);
            set
            {
                if (ContentMargin == value)
                    return;
                SetValue(ContentMarginProperty, value);
                OnPropertyChanged(nameof(ContentMargin));
            }
        }

        public Color BottomSheetBackgroundColor
        {
            get => (Color)GetValue(BottomSheetBackgroundColorProperty);
            set
            {
                if (BottomSheetBackgroundColor == value)
                    return;
                SetValue(BottomSheetBackgroundColorProperty, value);
                OnPropertyChanged(nameof(BottomSheetBackgroundColor));
            }
        }

        public bool IsActivityIndicatorRunning
        {
            get => (bool)GetValue(IsActivityIndicatorRunningProperty);
            set
            {
                if (IsActivityIndicatorRunning == value)
                    return;
                SetValue(IsActivityIndicatorRunningProperty, value);
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        /// <summary>
        /// Writes from the template's two-way binding go to SetValue directly and skip this setter,
        /// but BindableObject still raises OnPropertyChanged for them, and the override below
        /// relies on that.
        /// </summary>
        public bool IsBottomSheetVisible
        {
            get => (bool)GetValue(IsBottomSheetVisibleProperty);
            set
            {
                if (IsBottomSheetVisible == value)
                    return;
                SetValue(IsBottomSheetVisibleProperty, value);
                OnPropertyChanged(nameof(IsBottomSheetVisible));
            }
        }

        public bool IsLoadingActivityIndicatorRunning
        {
            get => (bool)GetValue(IsLoadingActivityIndicatorRunningProperty);
            set
            {
                if (IsLoadingActivityIndicatorRunning == value)
                    return;
                SetValue(IsLoadingActivityIndicatorRunningProperty, value);
                OnPropertyChanged(nameof(IsLoadingActivityIndicatorRunning));
            }
        }

        /// <summary>
        /// Like IsBottomSheetVisible, the template may change this through the two-way binding
        /// without passing through this setter.
        /// </summary>
        public bool IsSnackBarVisible
        {
            get => (bool)GetValue(IsSnackBarVisibleProperty);
            set
            {
                if (IsSnackBarVisible == value)
                    return;
                SetValue(IsSnackBarVisibleProperty, value);
                OnPropertyChanged(nameof(IsSnackBarVisible));
            }
        }

        /// <summary>
        /// A change here does not by itself recompute BottomSheetPadding; the padding follows at
        /// the next OnAppearing or BottomSheetContent assignment.
        /// </summary>
        public Thickness SaveAreaInsets
        {
            get => (Thickness)GetValue(SaveAreaInsetsProperty);
            set
            {
                if (SaveAreaInsets == value)
                    return;
                SetValue(SaveAreaInsetsProperty, value);
                OnPropertyChanged(nameof(SaveAreaInsets));
            }
        }

        public bool ShowNavigationPageWhenBottomSheetIsVisible
        {
            get => (bool)GetValue(ShowNavigationPageWhenBottomSheetIsVisibleProperty);
            set
            {
                if (ShowNavigationPageWhenBottomSheetIsVisible == value)
                    return;
                SetValue(ShowNavigationPageWhenBottomSheetIsVisibleProperty, value);
                OnPropertyChanged(nameof(ShowNavigationPageWhenBottomSheetIsVisible));
            }
        }

        public ICommand SnackBarCommand
        {
            get => (ICommand)GetValue(SnackBarCommandProperty);
            set
            {
                if (Equals(SnackBarCommand, value))
                    return;
                SetValue(SnackBarCommandProperty, value);
                OnPropertyChanged(nameof(SnackBarCommand));
            }
        }

        public string SnackBarCommandText
        {
            get => (string)GetValue(SnackBarCommandTextProperty);
            set
            {
                if (string.Equals(SnackBarCommandText, value, StringComparison.Ordinal))
                    return;
                SetValue(SnackBarCommandTextProperty, value);
                OnPropertyChanged(nameof(SnackBarCommandText));
            }
        }

        public string SnackBarMessage
        {
            get => (string)GetValue(SnackBarMessageProperty);
            set
            {
                if (string.Equals(SnackBarMessage, value, StringComparison.Ordinal))
                    return;
                SetValue(SnackBarMessageProperty, value);
                OnPropertyChanged(nameof(SnackBarMessage));
            }
        }

        public int SnackBarTimeout
        {
            get => (int)GetValue(SnackBarTimeoutProperty);
            set
            {
                if (SnackBarTimeout == value)
                    return;
                SetValue(SnackBarTimeoutProperty, value);
                OnPropertyChanged(nameof(SnackBarTimeout));
            }
        }

        #region Overridden methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Safe-area insets are read only on iOS. On other platforms SaveAreaInsets keeps
            // bridator default.
            if (Device.RuntimePlatform == Device.iOS)
                SaveAreaInsets = PlatformPage.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
            // Runs after the insets are read, so the iOS padding uses the current bottom inset;
            // for example, a bottom inset of 34 gives a padding of 0,0,0,34.
            SetBottomSheetPadding();
        }

        /// <summary>
        /// Handles only IsBottomSheetVisible changes. The notification can arrive more than once
        /// for one change, once from SetValue and once from the setter, and a repeated call leaves
        /// the bar and the flag as they are.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Return early for every other property, and also when the page is set to keep the
            // navigation bar while the sheet is shown.
            if (propertyName != IsBottomSheetVisibleProperty.PropertyName || ShowNavigationPageWhenBottomSheetIsVisible)
                return;

            // Reads the bar state at the time of the change, not a value cached at startup.
            var hasNavigationBar = NavigationPage.GetHasNavigationBar(this);

            // A visible bar means any earlier hiding is no longer in effect, so the flag is
            // cleared before deciding what to do.
            if (hasNavigationBar)
                _navigationBarIsHidden = false;

            // Trace: the bar is shown and the sheet opens, so the bar is hidden and the flag is
            // set; the sheet closes, so the bar is shown again and the flag is cleared. If the
            // page had no bar to begin with, opening leaves the flag false and closing changes
            // nothing.
            if (IsBottomSheetVisible)
            {
                if (hasNavigationBar)
                {
                    // The flag is set only together with the hide, so it always records a hide
                    // this handler made.
                    NavigationPage.SetHasNavigationBar(this, false);
                    _navigationBarIsHidden = true;
                }
            }
            else
            {
                // Restore only a bar this handler hid itself.
                if (_navigationBarIsHidden)
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                    _navigationBarIsHidden = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Leaves BottomSheetPadding unchanged when there is no sheet content, so any earlier
        /// padding stays in place.
        /// </summary>
        private void SetBottomSheetPadding()
        {
            // On iOS the bottom padding follows the safe-area bottom inset; on other platforms it
            // is a fixed 25. Left, top and right are zero in both cases.
            if (BottomSheetContent != null)
                BottomSheetPadding = (Device.RuntimePlatform == Device.iOS) ?
                                        new Thickness(
                                            left: 0,
                                            top: 0,
                                            right: 0,
                                            bottom: SaveAreaInsets.Bottom) :
                                        new Thickness(
                                            left: 0,
                                            top: 0,
                                            right: 0,
                                            bottom: 25);
        }
    }
}
