/*
 * Presents a bottom sheet over a dimming backdrop: opening fades the backdrop to 0.4 opacity and
 * slides the sheet up to a small platform-dependent offset, and closing fades it out and slides
 * the content below the control's allocated height. The IsOpen, SheetContent, SheetContentPadding
 * and SheetBackgroundColor bindable properties are handled in the OnPropertyChanged override,
 * which applies them to the content frame and starts open or close animations. Pan gestures drag
 * the content downward and decide on release whether to reopen or close, and a tap closes an open
 * sheet. Each animation runs through ExecuteAsync, whose one-slot semaphore keeps opens and closes
 * from overlapping.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using Prism.Ioc;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomSheetControl : ContentView
    {
        public static BindableProperty IsOpenProperty =
            BindableProperty.Create("IsOpen", typeof(bool), typeof(BottomSheetControl), null, BindingMode.TwoWay);

        public static BindableProperty SheetContentPaddingProperty =
            BindableProperty.Create("SheetContentPadding", typeof(Thickness), typeof(BottomSheetControl), null, BindingMode.TwoWay);

        public static BindableProperty SheetContentProperty =
            BindableProperty.Create("SheetContent", typeof(View), typeof(BottomSheetControl), null, BindingMode.TwoWay);
        
        public static BindableProperty SheetBackgroundColorProperty =
            BindableProperty.Create("SheetBackgroundColor", typeof(Color), typeof(BottomSheetControl), null, BindingMode.TwoWay);

        /// <summary>
        /// Resolved from the Prism container when the control is constructed, so the container must
        /// be ready before any instance is created; each handler here logs caught exceptions
        /// through it instead of rethrowing.
        /// </summary>
        private readonly ILoggerProxy _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();

        /// <summary>
        /// Length in milliseconds of every fade and slide, shared so the backdrop and the sheet
        /// finish together.
        /// </summary>
        private readonly uint _duration = 250;

        /// <summary>
        /// Vertical translation of the sheet when open; pan drags add their distance to this
        /// offset.
        /// </summary>
        private readonly double _openPosition = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 5;

        /// <summary>
        /// An initial and maximum count of one lets only a single open or close animation run at a
        /// time; ExecuteAsync waits on it and releases it.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Vertical distance of the latest pan update, read on release to choose between reopening
        /// and closing.
        /// </summary>
        private double _currentPosition;

        /// <summary>
        /// Height last allocated to the control; the closed position is this plus 60, so a 600-unit
        /// control parks the content at 660, below its bottom edge.
        /// </summary>
        private double _sheetHeight;

        public BottomSheetControl()
        {
            InitializeComponent();

            // Starts hidden; Control.IsVisible also records whether the sheet is currently shown
            // and is checked before opening or closing.
            Control.IsVisible = false;
        }

        public bool IsOpen
        {
            get => (bool) GetValue(IsOpenProperty);
            set
            {
                // Returning early on an unchanged value avoids raising a change notification that
                // would rerun the open and close logic in OnPropertyChanged.
                if (IsOpen == value) return;

                SetValue(IsOpenProperty, value);
                // Called without an argument, so CallerMemberName passes "IsOpen", which matches
                // IsOpenProperty.PropertyName in the override below.
                OnPropertyChanged();
            }
        }

        public View SheetContent
        {
            get => (View) GetValue(SheetContentProperty);
            set
            {
                if (Equals(SheetContent, value)) return;

                SetValue(SheetContentProperty, value);
                OnPropertyChanged();
            }
        }

        public Thickness SheetContentPadding
        {
            get => (Thickness) GetValue(SheetContentPaddingProperty);
            set
            {
                if (SheetContentPadding == value) return;

                SetValue(SheetContentPaddingProperty, value);
                OnPropertyChanged();
            }
        }

        public Color SheetBackgroundColor
        {
            get => (Color) GetValue(SheetBackgroundColorProperty);
            set
            {
                if (SheetBackgroundColor == value) return;

                SetValue(SheetBackgroundColorProperty, value);
                OnPropertyChanged();
            }
        }

        public async Task OpenSheet()
        {
            try
            {
                await Task.WhenAll(
                    Backdrop.FadeTo(0.4, _duration),
                    Sheet.TranslateTo(0, _openPosition, _duration, Easing.SinIn));

                // Only after both animations finish do the sheet and backdrop accept touches and
                // the control count as visible.
                BottomSheetRef.InputTransparent = Backdrop.InputTransparent = false;
                Control.IsVisible = true;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        public async void PanGestureRecognizer_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            try
            {
                switch (e.StatusType)
                {
                    case GestureStatus.Running:
                        // TotalY is the distance from where the gesture began, positive when
                        // dragging down.
                        _currentPosition = e.TotalY;

                        // Only downward drags move the sheet; dragging upward leaves it at bridator
                        // open offset.
                        if (ContainerRef?.Content != null && _currentPosition > 0)
                        {
                            ContainerRef.Content.TranslationY = _openPosition + e.TotalY;
                        }
                        break;

                    case GestureStatus.Completed:
                        // With a 400-unit sheet the threshold is 20, so a 15-unit drag or any
                        // upward drag snaps back open and a 30-unit drag closes; if Sheet is null
                        // the lifted comparison is false and the sheet closes.
                        if (_currentPosition < Sheet?.Height * 0.05)
                        {
                            await ExecuteAsync(OpenSheet);
                        }
                        else
                        {
                            await ExecuteAsync(CloseSheet);
                        }
                        break;
                }
            }
            catch (Exception exc)
            {
                _logger.Error(exc.Message, exc);
            }
        }

        protected override void OnBindingContextChanged()
        {
            try
            {
                base.OnBindingContextChanged();

                if (ContainerRef?.Content != null)
                {
                    // Puts the content in its closed position, 60 below the last allocated height,
                    // whenever the binding context changes.
                    ContainerRef.Content.TranslationY = _sheetHeight + 60;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);

                if (propertyName == IsOpenProperty.PropertyName)
                {
                    if (IsOpen)
                    {
                        // Opens only when the frame has content and the sheet is not already
                        // shown, then clears the tap flag so later IsOpen changes to false close
                        // the sheet again.
                        if (_contentFrame?.Content != null && !Control.IsVisible)
                        {
                            await ExecuteAsync(OpenSheet);
                            _tapGestureRecognizerTapped = false;
                        }
                    }
                    else if (!_tapGestureRecognizerTapped)
                    {
                        // Reached only when no tap has happened since the last reopen through
                        // these handlers; after a tap, setting IsOpen to false does not animate.
                        if (Control.IsVisible) 
                        {
                            await ExecuteAsync(CloseSheet);
                        }
                    }
                }
                else if (propertyName == SheetContentPaddingProperty.PropertyName)
                {
                    if (_contentFrame != null)
                    {
                        _contentFrame.Padding = SheetContentPadding;
                    }
                }
                else if (propertyName == SheetContentProperty.PropertyName)
                {
                    if (_contentFrame != null)
                    {
                        if (SheetContent != null)
                        {
                            if (!Control.IsVisible && IsOpen)
                            {
                                await ExecuteAsync(OpenSheet);
                                _tapGestureRecognizerTapped = false;
                            }

                            // The frame height follows the content's requested height, falling
                            // back to its current laid-out height when no positive request is set.
                            if (SheetContent.HeightRequest > 0)
                            {
                                _contentFrame.HeightRequest = SheetContent.HeightRequest;
                            }
                            else
                            {
                                _contentFrame.HeightRequest = SheetContent.Height;
                            }
                        }

                        // Assigned even when SheetContent is null, which empties the frame.
                        _contentFrame.Content = SheetContent;
                    }
                }
                else if (propertyName == SheetBackgroundColorProperty.PropertyName)
                {
                    if (_contentFrame != null)
                    {
                        _contentFrame.BackgroundColor = SheetBackgroundColor;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
                // Kept for the closed position used by CloseSheet and OnBindingContextChanged.
                _sheetHeight = height;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }

        private async Task CloseSheet()
        {
            try
            {
                await Task.WhenAll(
                    Backdrop.FadeTo(0, _duration),
                    ContainerRef.Content.TranslateTo(0, _sheetHeight + 60, _duration, Easing.SinIn));

                // Control is hidden before IsOpen is cleared, so the IsOpen change handler finds
                // the control hidden and does not queue a second close.
                BottomSheetRef.InputTransparent = Backdrop.InputTransparent = true;
                Control.IsVisible = false;
                IsOpen = false;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
        }
        
        private async Task ExecuteAsync(Func<Task> command)
        {
            try
            {
                // Waits for any running animation to finish, so a close requested during an open
                // runs after it rather than alongside it.
                await _semaphore.WaitAsync();

                if (command != null)
                {
                    await command();
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message, e);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        /// <summary>
        /// Set after every tap and cleared on each reopen through the property handlers; while set,
        /// IsOpen becoming false does not trigger a close.
        /// </summary>
        private bool _tapGestureRecognizerTapped;

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // A tap closes only a sheet that is both shown and marked open; the flag below is
                // set either way.
                if (Control.IsVisible && IsOpen)
                {
                    await ExecuteAsync(CloseSheet);
                }

                _tapGestureRecognizerTapped = true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
            }
        }
    }
}
