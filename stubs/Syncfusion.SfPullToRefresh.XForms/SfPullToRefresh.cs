// Stands in for Syncfusion.SfPullToRefresh.XForms.SfPullToRefresh and its TransitionType values.
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
    /// <summary>
    /// Hosts <see cref="PullableContent"/>; a pull (<see cref="StartRefreshing"/>) sets
    /// <see cref="IsRefreshing"/> and runs <see cref="RefreshCommand"/>.
    /// </summary>
    public class SfPullToRefresh : ContentView
    {
        /// <summary>Bindable <see cref="PullableContent"/>.</summary>
        public static readonly BindableProperty PullableContentProperty =
            BindableProperty.Create(nameof(PullableContent), typeof(View), typeof(SfPullToRefresh), null,
                propertyChanged: (bindable, oldValue, newValue) => ((SfPullToRefresh)bindable).Content = (View)newValue);

        /// <summary>Bindable <see cref="IsRefreshing"/>, two-way by default.</summary>
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        /// <summary>Bindable <see cref="RefreshCommand"/>.</summary>
        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(SfPullToRefresh));

        /// <summary>Bindable <see cref="TransitionMode"/>.</summary>
        public static readonly BindableProperty TransitionModeProperty =
            BindableProperty.Create(nameof(TransitionMode), typeof(TransitionType), typeof(SfPullToRefresh), TransitionType.SlideOnTop);

        /// <summary>The view that is pulled.</summary>
        public View PullableContent
        {
            get => (View)GetValue(PullableContentProperty);
            set => SetValue(PullableContentProperty, value);
        }

        /// <summary>Whether a refresh is running.</summary>
        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        /// <summary>Command run on a pull.</summary>
        public ICommand RefreshCommand
        {
            get => (ICommand)GetValue(RefreshCommandProperty);
            set => SetValue(RefreshCommandProperty, value);
        }

        /// <summary>How the content moves while pulled.</summary>
        public TransitionType TransitionMode
        {
            get => (TransitionType)GetValue(TransitionModeProperty);
            set => SetValue(TransitionModeProperty, value);
        }

        /// <summary>
        /// Does what a completed pull does: sets <see cref="IsRefreshing"/> and runs
        /// <see cref="RefreshCommand"/> when it can run.
        /// </summary>
        public void StartRefreshing()
        {
            IsRefreshing = true;
            if (RefreshCommand?.CanExecute(null) == true)
                RefreshCommand.Execute(null);
        }
    }

    /// <summary>
    /// How the content moves while pulled.
    /// </summary>
    public enum TransitionType
    {
        /// <summary>The indicator slides over the content.</summary>
        SlideOnTop,
        /// <summary>The content is pushed down with the indicator.</summary>
        Push
    }
}
