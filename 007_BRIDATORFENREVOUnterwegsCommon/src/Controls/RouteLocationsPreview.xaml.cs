/*
 * Presents a route's start and destination as two input fields with an optional swap button
 * between them. Each bindable property is copied onto the matching inner field inside the
 * OnPropertyChanged override, so values arriving through bindings and through the property setters
 * reach the fields the same way. Location changes become field text and a highway label, and they
 * also recompute whether the swap button shows. Tapping swap exchanges the paired location, icon
 * and color values through their setters, which pushes them back to two-way bound sources, and
 * then runs OnSwapCommand.
 */
using System.Windows.Input;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteLocationsPreview : ContentView
    {
        /// <summary>
        /// The flag is only a request: SetSwappingMode also requires both locations to be set
        /// before it shows the swap button.
        /// </summary>
        public static readonly BindableProperty IsSwappingEnabledProperty = BindableProperty.Create(
               nameof(IsSwappingEnabled),
               typeof(bool),
               typeof(RouteLocationsPreview));

        public static readonly BindableProperty InputFieldStyleProperty = BindableProperty.Create(
               nameof(InputFieldStyle),
               typeof(Style),
               typeof(RouteLocationsPreview));

        /// <summary>
        /// Two-way by default, so that Swap_Tapped's writes flow back to the bound source rather
        /// than staying inside this control.
        /// </summary>
        public static readonly BindableProperty LocationFromProperty = BindableProperty.Create(
               nameof(LocationFrom),
               typeof(DestinationModel),
               typeof(RouteLocationsPreview),
               defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty LocationToProperty = BindableProperty.Create(
               nameof(LocationTo),
               typeof(DestinationModel),
               typeof(RouteLocationsPreview),
               defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty CommandFromProperty = BindableProperty.Create(
               nameof(CommandFrom),
               typeof(ICommand),
               typeof(RouteLocationsPreview));

        public static readonly BindableProperty CommandFromParameterProperty = BindableProperty.Create(
               nameof(CommandFromParameter),
               typeof(object),
               typeof(RouteLocationsPreview));

        public static readonly BindableProperty CommandToProperty = BindableProperty.Create(
               nameof(CommandTo),
               typeof(ICommand),
               typeof(RouteLocationsPreview));

        public static readonly BindableProperty CommandToParameterProperty = BindableProperty.Create(
               nameof(CommandToParameter),
               typeof(object),
               typeof(RouteLocationsPreview));

        public static readonly BindableProperty IsInputActiveProperty = BindableProperty.Create(
               nameof(IsInputActive),
               typeof(bool),
               typeof(RouteLocationsPreview));

        /// <summary>
        /// Icon strings are two-way for the same reason as the locations: a swap exchanges them and
        /// the bound source must see the result.
        /// </summary>
        public static readonly BindableProperty IconSourceFromProperty = BindableProperty.Create(
                nameof(IconSourceFrom),
                typeof(string),
                typeof(RouteLocationsPreview),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IconSourceToProperty = BindableProperty.Create(
                nameof(IconSourceTo),
                typeof(string),
                typeof(RouteLocationsPreview),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IconOldColorFromProperty = BindableProperty.Create(
                nameof(IconOldColorFrom),
                typeof(string),
                typeof(RouteLocationsPreview),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IconOldColorToProperty = BindableProperty.Create(
                nameof(IconOldColorTo),
                typeof(string),
                typeof(RouteLocationsPreview),
                defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Executed with a null parameter after a swap. It is not copied onto any child, so
        /// OnPropertyChanged has no branch for it.
        /// </summary>
        public static readonly BindableProperty OnSwapCommandProperty = BindableProperty.Create(
               nameof(OnSwapCommand),
               typeof(ICommand),
               typeof(RouteLocationsPreview));

        public RouteLocationsPreview()
        {
            // Builds the children declared in XAML. Until it runs, the inner fields and swap
            // button that OnPropertyChanged and SetSwappingMode write to are null.
            InitializeComponent();
        }

        public bool IsSwappingEnabled
        {
            get => (bool)GetValue(IsSwappingEnabledProperty);
            set
            {
                // Bindings write through SetValue directly and skip this setter. The guard only
                // spares CLR callers a redundant SetValue, and the copy to the fields happens in
                // OnPropertyChanged either way.
                if (IsSwappingEnabled == value) return;

                SetValue(IsSwappingEnabledProperty, value);
                OnPropertyChanged(nameof(IsSwappingEnabled));
            }
        }

        public Style InputFieldStyle
        {
            get => (Style)GetValue(InputFieldStyleProperty);
            set
            {
                if (Equals(InputFieldStyle, value)) return;

                SetValue(InputFieldStyleProperty, value);
                OnPropertyChanged(nameof(InputFieldStyle));
            }
        }

        public DestinationModel LocationFrom
        {
            get => (DestinationModel)GetValue(LocationFromProperty);
            set
            {
                // object.Equals treats null compared with null as equal, so clearing an already
                // empty location raises nothing.
                if (Equals(LocationFrom, value)) return;
                SetValue(LocationFromProperty, value);
                OnPropertyChanged(nameof(LocationFrom));
            }
        }

        public DestinationModel LocationTo
        {
            get => (DestinationModel)GetValue(LocationToProperty);
            set
            {
                if (Equals(LocationTo, value)) return;
                SetValue(LocationToProperty, value);
                OnPropertyChanged(nameof(LocationTo));
            }
        }
        public ICommand CommandFrom
        {
            get => (ICommand)GetValue(CommandFromProperty);
            set
            {
                if (Equals(CommandFrom, value)) return;
                SetValue(CommandFromProperty, value);
                OnPropertyChanged(nameof(CommandFrom));
            }
        }

        public object CommandFromParameter
        {
            get => GetValue(CommandFromParameterProperty);
            set
            {
                if (Equals(CommandFromParameter, value)) return;
                SetValue(CommandFromParameterProperty, value);
                OnPropertyChanged(nameof(CommandFromParameter));
            }
        }

        public ICommand CommandTo
        {
            get => (ICommand)GetValue(CommandToProperty);
            set
            {
                if (Equals(CommandTo, value)) return;
                SetValue(CommandToProperty, value);
                OnPropertyChanged(nameof(CommandTo));
            }
        }

        public object CommandToParameter
        {
            get => GetValue(CommandToParameterProperty);
            set
            {
                if (Equals(CommandToParameter, value)) return;
                SetValue(CommandToParameterProperty, value);
                OnPropertyChanged(nameof(CommandToParameter));
            }
        }

        public bool IsInputActive
        {
            get => (bool)GetValue(IsInputActiveProperty);
            set
            {
                if (IsInputActive == value) return;

                SetValue(IsInputActiveProperty, value);
                OnPropertyChanged(nameof(IsInputActive));
            }
        }

        public string IconSourceFrom
        {
            get => (string)GetValue(IconSourceFromProperty);
            set
            {
                // Ordinal comparison means icon names that differ only by case count as different
                // and are applied.
                if (string.Equals(IconSourceFrom, value, System.StringComparison.Ordinal)) return;

                SetValue(IconSourceFromProperty, value);
                OnPropertyChanged(nameof(IconSourceFrom));
            }
        }

        public string IconSourceTo
        {
            get => (string)GetValue(IconSourceToProperty);
            set
            {
                if (string.Equals(IconSourceTo, value, System.StringComparison.Ordinal)) return;

                SetValue(IconSourceToProperty, value);
                OnPropertyChanged(nameof(IconSourceTo));
            }
        }

        public string IconOldColorFrom
        {
            get => (string)GetValue(IconOldColorFromProperty);
            set
            {
                if (string.Equals(IconOldColorFrom, value, System.StringComparison.Ordinal)) return;

                SetValue(IconOldColorFromProperty, value);
                OnPropertyChanged(nameof(IconOldColorFrom));
            }
        }

        public string IconOldColorTo
        {
            get => (string)GetValue(IconOldColorToProperty);
            set
            {
                if (string.Equals(IconOldColorTo, value, System.StringComparison.Ordinal)) return;

                SetValue(IconOldColorToProperty, value);
                OnPropertyChanged(nameof(IconOldColorTo));
            }
        }

        public ICommand OnSwapCommand
        {
            get => (ICommand)GetValue(OnSwapCommandProperty);
            set
            {
                if (Equals(OnSwapCommand, value)) return;
                SetValue(OnSwapCommandProperty, value);
                OnPropertyChanged(nameof(OnSwapCommand));
            }
        }

        /// <summary>
        /// Dispatches on the property name to copy the new value into the from field, the to field
        /// or both. base runs first, so PropertyChanged subscribers are notified before the
        /// children are updated. Names with no branch, such as OnSwapCommand, only reach base.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsSwappingEnabledProperty.PropertyName)
            {
                SetSwappingMode();
            }
            else if (propertyName == InputFieldStyleProperty.PropertyName)
            {
                // One style serves both fields so they always look alike.
                _fromInputField.Style = InputFieldStyle;
                _toInputField.Style = InputFieldStyle;
            }
            else if (propertyName == LocationFromProperty.PropertyName)
            {
                // A location change can make both locations present or leave one missing, so swap
                // visibility is recomputed after the text is set.
                AssignDestinationToInputField(_fromInputField, LocationFrom);
                SetSwappingMode();
            }
            else if (propertyName == LocationToProperty.PropertyName)
            {
                AssignDestinationToInputField(_toInputField, LocationTo);
                SetSwappingMode();
            }
            else if (propertyName == CommandFromProperty.PropertyName)
            {
                // The command and its parameter are forwarded separately, so changing one leaves
                // the other on the field untouched.
                _fromInputField.Command = CommandFrom;
            }
            else if (propertyName == CommandFromParameterProperty.PropertyName)
            {
                _fromInputField.CommandParameter = CommandFromParameter;
            }
            else if (propertyName == CommandToProperty.PropertyName)
            {
                _toInputField.Command = CommandTo;
            }
            else if (propertyName == CommandToParameterProperty.PropertyName)
            {
                _toInputField.CommandParameter = CommandToParameter;
            }
            else if (propertyName == IsInputActiveProperty.PropertyName)
            {
                // Both fields share one active flag; neither can be activated on bridator own from
                // here.
                _fromInputField.IsActive = _toInputField.IsActive = IsInputActive;
            }
            else if (propertyName == IconSourceFromProperty.PropertyName)
            {
                // Icon and old-color strings are passed through unchanged; this control does not
                // interpret them.
                _fromInputField.IconSource = IconSourceFrom;
            }
            else if (propertyName == IconSourceToProperty.PropertyName)
            {
                _toInputField.IconSource = IconSourceTo;
            }
            else if (propertyName == IconOldColorFromProperty.PropertyName)
            {
                _fromInputField.IconOldColor = IconOldColorFrom;
            }
            else if (propertyName == IconOldColorToProperty.PropertyName)
            {
                _toInputField.IconOldColor = IconOldColorTo;
            }
        }

        /// <summary>
        /// Recomputes the layout from the flag and both locations. Example: with IsSwappingEnabled
        /// true and LocationTo null, the result is false, so the button hides and each field spans
        /// two columns with 16 units of right padding. Once LocationTo is set, the button shows and
        /// both fields shrink to one column with no right padding.
        /// </summary>
        private void SetSwappingMode()
        {
            var isSwappingEnabled = IsSwappingEnabled && LocationFrom is not null && LocationTo is not null;

            _swapButton.IsVisible = isSwappingEnabled;
            Grid.SetColumnSpan(_fromInputField, isSwappingEnabled ? 1 : 2);
            Grid.SetColumnSpan(_toInputField, isSwappingEnabled ? 1 : 2);

            _fromInputField.Padding = new Thickness(8, 0, isSwappingEnabled ? 0 : 16, 0);
            _toInputField.Padding = new Thickness(8, 0, isSwappingEnabled ? 0 : 16, 0);
        }

        /// <summary>
        /// Turns a destination into display text, with a junction taking priority over an address.
        /// With a junction, its name is shown and the label takes the road's short text; without
        /// one, the address is shown and the label is emptied.
        /// </summary>
        private static void AssignDestinationToInputField(InputField inputField, DestinationModel destinationModel)
        {
            // A null destination clears the field's text and highway name.
            if (inputField is null) return;
            if (destinationModel is null)
            {
                inputField.Text = string.Empty;
                inputField.HighwayName = string.Empty;
                return;
            }

            if (destinationModel.Junction is null)
            {
                // A missing address falls back to an empty string rather than null.
                inputField.Text = destinationModel.Address ?? string.Empty;
                inputField.HighwayName = string.Empty;
            }
            else
            {
                inputField.Text = destinationModel.Junction.Name;
                // When the junction has no Road, the label becomes null rather than the empty
                // string used in the other branches.
                inputField.HighwayName = destinationModel.Junction.Road?.RoadShortTxt;
            }
        }

        /// <summary>
        /// Handles the swap button's tap. All six values are read before any write because each
        /// setter immediately re-runs OnPropertyChanged. Without the captures, assigning LocationTo
        /// first would overwrite the original target before LocationFrom could receive it.
        /// </summary>
        private void Swap_Tapped(object sender, System.EventArgs e)
        {
            var fromHolder = LocationFrom;
            var toHolder = LocationTo;
            var fromIconHolder = IconSourceFrom;
            var toIconHolder = IconSourceTo;
            var oldColorFromHolder = IconOldColorFrom;
            var oldColorToHolder = IconOldColorTo;

            // Between these two assignments both locations hold the same value. If they were
            // already equal, each setter returns early and nothing is raised.
            LocationTo = fromHolder;
            LocationFrom = toHolder;

            IconSourceTo = fromIconHolder;
            IconSourceFrom = toIconHolder;

            IconOldColorTo = oldColorFromHolder;
            IconOldColorFrom = oldColorToHolder;

            // Runs after every exchange, so the command sees the swapped values. A null
            // OnSwapCommand is skipped.
            OnSwapCommand?.Execute(null);
        }
    }
}
