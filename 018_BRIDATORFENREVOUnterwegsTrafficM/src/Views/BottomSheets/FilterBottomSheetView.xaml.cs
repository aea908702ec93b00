/*
 * Forwards a binding context and reset-button visibility to the inner FilterView, and lets a
 * caller attach one Clicked handler at a time.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views.BottomSheets
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterBottomSheetView : ContentView
    {
        /// <summary>
        /// Null means no handler is attached to FilterView.Clicked.
        /// </summary>
        private EventHandler<FilterEventArgs> _clicked;

        public FilterBottomSheetView()
        {
            InitializeComponent();
        }

        public void SetBindingContext(object bindingContext) => FilterView.BindingContext = bindingContext;

        public void SetIsResetButtonVisible(bool isResetButtonVisible) =>
            this.FilterView.IsResetButtonVisible = isResetButtonVisible;

        public void SubscribeClicked(EventHandler<FilterEventArgs> action)
        {
            // While a handler is stored, further calls are ignored, so the first handler stays and
            // no duplicate is added.
            if (this._clicked == null)
            {
                this._clicked = action;
                this.FilterView.Clicked += action;
            }
        }

        public void UnsubscribeClicked()
        {
            if (this._clicked != null)
            {
                this.FilterView.Clicked -= this._clicked;
                // Clearing the field lets SubscribeClicked attach a new handler.
                this._clicked = null;
            }
        }
    }
}
