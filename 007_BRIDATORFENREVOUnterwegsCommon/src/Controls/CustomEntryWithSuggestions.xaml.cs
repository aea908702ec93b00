/*
 * Turns typed text into address suggestions for a Xamarin entry and writes a picked suggestion
 * back into the text. Each text change clears the current list and selection, then looks up
 * locations on a worker thread through the backend service. Results from an older lookup are
 * dropped by comparing a counter. Setting the suggestion list or selection runs the
 * property-changed hook, which shows or hides the suggestion bar and, through that flag, the
 * keyboard toggle icon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BRIDATOR.FENREVO.CommonLibraries.ApiClient;
using BRIDATOR.FENREVO.Unterwegs.Common.Implementations.BackendServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Ioc;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryWithSuggestions : CustomEntry
    {
        private readonly BackendServices _backendServices;
        private readonly ILoggerProxy _log;
        /// <summary>
        /// Bumped on every text change. A lookup keeps its results only if no later change has
        /// bumped it, so a slow answer for "Ber" cannot replace the one for "Berl".
        /// </summary>
        private int _lookupVersion;

        public CustomEntryWithSuggestions()
        {
            InitializeComponent();
            IsTextPredictionEnabled = false;
            _backendServices = ContainerLocator.Container.Resolve<BackendServices>();
            _log = ContainerLocator.Container.Resolve<ILoggerProxy>();
        }

        // DPs

        public static readonly BindableProperty IsSuggestionBarVisibleProperty
            = BindableProperty.Create(nameof(IsSuggestionBarVisible), typeof(bool), typeof(CustomEntryWithSuggestions),
                false, BindingMode.OneWay);

        public static readonly BindableProperty SelectedSuggestionProperty =
            BindableProperty.Create(nameof(SelectedSuggestion), typeof(LocationModel), typeof(CustomEntryWithSuggestions),
                defaultBindingMode: BindingMode.TwoWay);

        public bool IsSuggestionBarVisible
        {
            get => (bool) GetValue(IsSuggestionBarVisibleProperty);
            set
            {
                if (IsSuggestionBarVisible == value)
                    return;

                SetValue(IsSuggestionBarVisibleProperty, value);
                OnPropertyChanged();
            }
        }

        public LocationModel SelectedSuggestion
        {
            get => (LocationModel) GetValue(SelectedSuggestionProperty);
            set
            {
                if (Equals(SelectedSuggestion, value))
                    return;

                SetValue(SelectedSuggestionProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SuggestionsProperty =
            BindableProperty.Create(nameof(Suggestions), typeof(IList<LocationModel>), typeof(CustomEntryWithSuggestions),
                defaultBindingMode: BindingMode.OneWay);

        public IList<LocationModel> Suggestions
        {
            get => (IList<LocationModel>) GetValue(SuggestionsProperty);
            set
            {
                if (Equals(Suggestions, value))
                    return;

                SetValue(SuggestionsProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs as async void, so the catch below logs every failure instead of letting it escape
        /// to the caller.
        /// </summary>
        public override async void OnCustomEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            string addressText;
            try
            {
                base.OnCustomEntryTextChanged(sender, e);

                addressText = e.NewTextValue;
                // Taken before the early return, so picking a suggestion also makes any lookup
                // still running stale.
                var lookupVersion = ++_lookupVersion;

                // Setting Text from a picked suggestion raises this handler again. Returning here
                // keeps that pick and bridator list from being cleared and queried a second time.
                if (addressText != null && addressText.Equals(SelectedSuggestion?.Address))
                    return;

                // A fresh empty collection raises the change hook, which hides the bar until new
                // results arrive.
                Suggestions = new ObservableCollection<LocationModel>();
                SelectedSuggestion = null;

                // With "Be" the method stops here and the list stays empty. "Ber" is the shortest
                // text that is sent to the lookup.
                if (string.IsNullOrWhiteSpace(addressText) || addressText.Length < 3)
                    return;

                // The lookup runs off the UI thread. Any text change during the await makes the
                // version check below throw this result away.
                var result = await Task.Run(async () => await _backendServices.Rodis.GetLocationAsync(addressText));

                if (lookupVersion != _lookupVersion)
                    return;

                // A null result, a failure, or null or empty data leaves the list empty, as it was
                // cleared above.
                if (result?.IsSuccess != true || !(result.Data?.Any()??false))
                    return;

                Suggestions = new ObservableCollection<LocationModel>(result.Data.Select(rl =>
                    new LocationModel(rl.Name, rl.Latitude.GetValueOrDefault(), rl.Longitude.GetValueOrDefault(), rl.Id)));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message, ex);
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The setters pass their caller name, which matches these property names.
            if (propertyName == SelectedSuggestionProperty.PropertyName)
            {
                // Clearing the selection during a text change must not rewrite the text.
                if (SelectedSuggestion == null)
                    return;
                // This raises the text-changed handler again, which returns early because the text
                // now equals the selected address.
                Text = SelectedSuggestion.Address;
                IsSuggestionBarVisible = false;
            }
            else if (propertyName == SuggestionsProperty.PropertyName)
                IsSuggestionBarVisible = Suggestions?.Count > 0;
            else if (propertyName == nameof(IsSuggestionBarVisible))
                ToggleKeyboardIcon.IsVisible = IsSuggestionBarVisible;
        }
    }
}
