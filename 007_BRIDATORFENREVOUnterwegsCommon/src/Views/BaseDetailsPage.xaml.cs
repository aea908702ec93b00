/*
 * Gives detail pages a navigation bar whose state is held in bindable properties. The constructor
 * binds each property, except the origin text and the padding, to a path on the page's
 * BindingContext. The view model therefore supplies whether previous and next items exist, whether
 * the bar is visible, and the commands for moving between items. Each time the page appears, the
 * bar's bottom padding is set from the bottom safe-area inset. Every CLR setter skips equal
 * values, so an unchanged assignment raises no extra notification.
 */
using Prism.Commands;
using Prism.Regions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseDetailsPage : BaseContentPage
    {
        /// <summary>
        /// The template passes the inverse of this value to the navigation bar's HideNextCommand,
        /// so false hides the next button. Like the other bool properties, it defaults to false
        /// until bridator binding supplies a value.
        /// </summary>
        public bool HasNavigatorNext
        {
            get => (bool)GetValue(HasNavigatorNextProperty);
            set
            {
                // Returning early on an equal value skips both SetValue and the explicit
                // OnPropertyChanged call. Bindings write through SetValue directly and never pass
                // through this setter.
                if (HasNavigatorNext == value)
                {
                    return;
                }
                SetValue(HasNavigatorNextProperty, value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// No default value is given, so the property starts at false, the default for bool.
        /// </summary>
        public static readonly BindableProperty HasNavigatorNextProperty = BindableProperty.Create(nameof(HasNavigatorNext), typeof(bool), typeof(BaseDetailsPage));

        public bool HasNavigatorPrevious
        {
            get => (bool)GetValue(HasNavigatorPreviousProperty);
            set
            {
                if (HasNavigatorPrevious == value)
                {
                    return;
                }
                SetValue(HasNavigatorPreviousProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty HasNavigatorPreviousProperty = BindableProperty.Create(nameof(HasNavigatorPrevious), typeof(bool), typeof(BaseDetailsPage));

        /// <summary>
        /// Bound to the view model's IsNavigatorVisible and, like the other bool properties, false
        /// until the binding supplies a value.
        /// </summary>
        public bool IsNavigatorVisible
        {
            get => (bool)GetValue(IsNavigatorVisibleProperty);
            set
            {
                if (IsNavigatorVisible == value)
                {
                    return;
                }
                SetValue(IsNavigatorVisibleProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty IsNavigatorVisibleProperty = BindableProperty.Create(nameof(IsNavigatorVisible), typeof(bool), typeof(BaseDetailsPage));

        public DelegateCommand NavigatorNextCommand
        {
            get => (DelegateCommand)GetValue(NavigatorNextCommandProperty);
            set
            {
                // Object.Equals treats two nulls as equal, so clearing an already empty command
                // does nothing; otherwise the result depends on DelegateCommand's equality, by
                // default reference equality.
                if (Equals(NavigatorNextCommand, value))
                {
                    return;
                }
                SetValue(NavigatorNextCommandProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty NavigatorNextCommandProperty = BindableProperty.Create(nameof(NavigatorNextCommand), typeof(DelegateCommand), typeof(BaseDetailsPage));

        public string NavigatorOrigin
        {
            get => (string)GetValue(NavigatorOriginProperty);
            set
            {
                // The ordinal comparison is case-sensitive and treats null as equal to null, so
                // only a real text change reaches SetValue.
                if (string.Equals(NavigatorOrigin, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(NavigatorOriginProperty, value);
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Shown in the navigation bar's Origin until a page sets bridator own value.
        /// </summary>
        public static readonly BindableProperty NavigatorOriginProperty = BindableProperty.Create(nameof(NavigatorOrigin), typeof(string), typeof(BaseDetailsPage), "Base Detail Page (unspecified)");

        /// <summary>
        /// Unlike the other navigator properties, this one is not bound in the constructor;
        /// OnAppearing assigns it from code.
        /// </summary>
        public Thickness NavigatorPadding
        {
            get => (Thickness)GetValue(NavigatorPaddingProperty);
            set
            {
                if (NavigatorPadding == value)
                {
                    return;
                }
                SetValue(NavigatorPaddingProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty NavigatorPaddingProperty = BindableProperty.Create(nameof(NavigatorPadding), typeof(Thickness), typeof(BaseDetailsPage));

        public DelegateCommand NavigatorPreviousCommand
        {
            get => (DelegateCommand)GetValue(NavigatorPreviousCommandProperty);
            set
            {
                if (Equals(NavigatorPreviousCommand, value))
                {
                    return;
                }
                SetValue(NavigatorPreviousCommandProperty, value);
                OnPropertyChanged();
            }
        }
        public static readonly BindableProperty NavigatorPreviousCommandProperty = BindableProperty.Create(nameof(NavigatorPreviousCommand), typeof(DelegateCommand), typeof(BaseDetailsPage));

        public BaseDetailsPage()
        {
            InitializeComponent();
            // These paths resolve against the page's BindingContext, so they have no effect until
            // a view model is assigned. HasNextItem and HasPreviousItem are read through that
            // context's ItemNavigator object.
            this.SetBinding(HasNavigatorNextProperty, "ItemNavigator.HasNextItem");
            this.SetBinding(HasNavigatorPreviousProperty, "ItemNavigator.HasPreviousItem");
            this.SetBinding(IsNavigatorVisibleProperty, "IsNavigatorVisible");
            this.SetBinding(NavigatorNextCommandProperty, "NavigatorNextCommand");
            this.SetBinding(NavigatorPreviousCommandProperty, "NavigatorPreviousCommand");
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the bottom edge is padded. For example, a bottom inset of 34 gives Thickness(0,
            // 0, 0, 34), and no inset gives zero padding. The value is recomputed on every
            // appearance, so the padding reflects the current inset value.
            NavigatorPadding = new Thickness(0, 0, 0, SaveAreaInsets.Bottom);
        }
    }
}
