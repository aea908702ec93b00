/*
 * Implements a tooltip view whose text, colors, text style and close command are bindable
 * properties, each copied onto named child elements created by InitializeComponent. Setters skip
 * values equal to the current one, store the value with SetValue and raise OnPropertyChanged. The
 * OnPropertyChanged override holds all syncing to the children and dispatches on the property
 * name. A close-button click runs the bound command. Showing the view plays an entrance animation,
 * and hiding it makes it transparent.
 */
namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls;

using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using BRIDATOR.FENREVO.Unterwegs.Common.Extensions;

public partial class Tooltip : ContentView
{
    /// <summary>
    /// Each property uses two-way binding by default. The text defaults to null, which the getter
    /// returns through a nullable cast.
    /// </summary>
    public static readonly BindableProperty TextProperty =
        BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(Tooltip),
            default(string),
            BindingMode.TwoWay);

    /// <summary>
    /// One color drives three children: the arrow fill, the frame background and the frame border,
    /// so the tooltip body and its pointer match.
    /// </summary>
    public static readonly BindableProperty TooltipColorProperty =
        BindableProperty.Create(
            nameof(TooltipColor),
            typeof(Color),
            typeof(Tooltip),
            default,
            BindingMode.TwoWay);

    public static readonly BindableProperty TextColorProperty =
        BindableProperty.Create(
            nameof(TextColor),
            typeof(Color),
            typeof(Tooltip),
            default,
            BindingMode.TwoWay);

    public static readonly BindableProperty TextStyleProperty =
        BindableProperty.Create(
            nameof(TextStyle),
            typeof(Style),
            typeof(Tooltip),
            default,
            BindingMode.TwoWay);

    public static readonly BindableProperty CloseButtonColorProperty =
        BindableProperty.Create(
            nameof(CloseButtonColor),
            typeof(Color),
            typeof(Tooltip),
            default,
            BindingMode.TwoWay);

    /// <summary>
    /// A null command hides the close button and removes its column, as handled in
    /// OnPropertyChanged.
    /// </summary>
    public static readonly BindableProperty CloseCommandProperty =
        BindableProperty.Create(
            nameof(CloseCommand),
            typeof(ICommand),
            typeof(Tooltip),
            default(ICommand),
            BindingMode.TwoWay);

    public static readonly BindableProperty CloseCommandParameterProperty =
        BindableProperty.Create(
            nameof(CloseCommandParameter),
            typeof(object),
            typeof(Tooltip),
            default(object),
            BindingMode.TwoWay);

    public Tooltip()
    {
        // Builds the XAML children that the override later writes to, so it must run before any
        // property change reaches them.
        InitializeComponent();
        // Starts opaque while visible; the IsVisible branch below fades it in on each later show.
        Opacity = IsVisible ? 1 : 0;
    }

    public string Text
    {
        get => (string?)GetValue(TextProperty);
        set
        {
            // Ordinal comparison treats two nulls as equal and differing case as a change. An
            // equal value returns early with no notification.
            if (string.Equals(Text, value, StringComparison.Ordinal))
            {
                return;
            }

            SetValue(TextProperty, value);
            OnPropertyChanged(nameof(Text));
        }
    }
    
    public Color TooltipColor
    {
        get => (Color)GetValue(TooltipColorProperty);
        set
        {
            // Color is compared by value, so assigning an identical color is a no-op.
            if (TooltipColor == value)
            {
                return;
            }
            
            SetValue(TooltipColorProperty, value);
            OnPropertyChanged(nameof(TooltipColor));
        }
    }
    
    public Color TextColor
    {
        get => (Color)GetValue(TextColorProperty);
        set
        {
            if (TextColor == value)
            {
                return;
            }

            SetValue(TextColorProperty, value);
            OnPropertyChanged(nameof(TextColor));
        }
    }
    
    public Style? TextStyle
    {
        get => (Style?)GetValue(TextStyleProperty);
        set
        {
            // Static Equals handles null on either side, so clearing an already cleared style does
            // nothing.
            if (Equals(TextStyle, value))
            {
                return;
            }

            SetValue(TextStyleProperty, value);
            OnPropertyChanged(nameof(TextStyle));
        }
    }

    public Color CloseButtonColor
    {
        get => (Color)GetValue(CloseButtonColorProperty);
        set
        {
            if (CloseButtonColor == value)
            {
                return;
            }

            SetValue(CloseButtonColorProperty, value);
            OnPropertyChanged(nameof(CloseButtonColor));
        }
    }
    
    public ICommand? CloseCommand
    {
        get => (ICommand?)GetValue(CloseCommandProperty);
        set
        {
            if (Equals(CloseCommand, value))
            {
                return;
            }

            SetValue(CloseCommandProperty, value);
            OnPropertyChanged(nameof(CloseCommand));
        }
    }
    
    public object? CloseCommandParameter
    {
        get => GetValue(CloseCommandParameterProperty);
        set
        {
            if (Equals(CloseCommandParameter, value))
            {
                return;
            }

            SetValue(CloseCommandParameterProperty, value);
            OnPropertyChanged(nameof(CloseCommandParameter));
        }
    }
    
    private void OnCloseButtonClicked(object? sender, EventArgs e)
    {
        // With no command bound, a click does nothing. Otherwise the stored parameter is passed as
        // it is, possibly null.
        CloseCommand?.Execute(CloseCommandParameter);
    }
    
    /// <summary>
    /// The base call comes first so other listeners are notified before children update. Because
    /// the method is async void, callers continue once the animation's first await is reached.
    /// </summary>
    protected override async void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
            
        // Names are matched against each BindableProperty's PropertyName. Any other property, such
        // as Opacity, only reaches the base call.
        if (propertyName == TextProperty.PropertyName)
        {
            _text.Text = Text;
        }
        else if (propertyName == TextColorProperty.PropertyName)
        {
            _text.TextColor = TextColor;
        }
        else if (propertyName == TextStyleProperty.PropertyName)
        {
            _text.Style = TextStyle;
        }
        else if (propertyName == TooltipColorProperty.PropertyName)
        {
            _arrow.Fill = TooltipColor;
            _frame.BackgroundColor = TooltipColor;
            _frame.BorderColor = TooltipColor;
        }
        else if (propertyName == CloseButtonColorProperty.PropertyName)
        {
            _closeButton.NewColor = CloseButtonColor;
        }
        else if (propertyName == CloseCommandProperty.PropertyName)
        {
            // The close button exists only while a command is bound; with none, bridator column
            // collapses to 0 so the text takes the full width.
            var isCloseButtonVisible = CloseCommand != null;

            // The column collection is replaced rather than edited. With a command bound, the
            // columns are star plus 36; without one, star plus 0.
            _contentGrid.ColumnDefinitions = new()
            {
                new() { Width = GridLength.Star },
                new() { Width = new GridLength(isCloseButtonVisible ? 36 : 0) }
            };

            // Visibility follows the same flag as the column width, so the button never shows in a
            // zero-width column.
            _closeButton.IsVisible = isCloseButtonVisible;
        }
        else if (propertyName == IsVisibleProperty.PropertyName)
        {
            // Runs on every change of IsVisible, not just the first. Each show replays the
            // animation.
            if (IsVisible)
            {
                // Fades in over 100 ms, then bounces over 200 ms with a slight scale between
                // 0.97 and 1.03.
                await this.DissolveAndBounceScaleAnimation(
                    dissolveDurationInMs: 100,
                    bounceDurationInMs: 200,
                    reducedScale: 0.97,
                    bounceScale: 1.03)!;
            }
            else
            {
                // Resetting opacity at once means the next show starts from fully transparent, so
                // the fade-in is visible.
                Opacity = 0;
            }
        }
    }
}
