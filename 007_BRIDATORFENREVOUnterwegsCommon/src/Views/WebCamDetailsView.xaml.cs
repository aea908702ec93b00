/*
 * Shows the details of one webcam: a road-sign badge, a country flag and a header text, a web view
 * that streams the camera, one chip per camera in its group, a favourite star and a previous/next
 * bar. Callers pass data and commands in through bindable properties. The OnPropertyChanged
 * override is the single place that pushes each change into the named XAML controls. The stream's
 * size is worked out in WebCamDetailViewGrid_SizeChanged from the grid width and the image aspect
 * ratio, and is sent to the stream as width and height query parameters.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebCamDetailsView : ContentView
    {
        #region Bindable Properties

        /// <summary>
        /// None of these properties has a default value or a change callback, so the ICommand ones
        /// start null and the bool ones start false. All reactions to changes are handled in
        /// OnPropertyChanged, which also runs when a binding sets the value directly through the
        /// base class.
        /// </summary>
        public static readonly BindableProperty BackCommandProperty =
            BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(WebCamDetailsView));

        public static readonly BindableProperty ChipTappedCommandProperty =
            BindableProperty.Create(nameof(ChipTappedCommand), typeof(ICommand), typeof(WebCamDetailsView));

        public static readonly BindableProperty DetailsProperty =
            BindableProperty.Create(nameof(Details), typeof(WebCamModel), typeof(WebCamDetailsView));

        public static readonly BindableProperty FavoriteCommandProperty =
            BindableProperty.Create(nameof(FavoriteCommand), typeof(ICommand), typeof(WebCamDetailsView));

        public static readonly BindableProperty HideNextCommandProperty =
            BindableProperty.Create(nameof(HideNextCommand), typeof(bool), typeof(WebCamDetailsView));

        public static readonly BindableProperty HidePreviousCommandProperty =
            BindableProperty.Create(nameof(HidePreviousCommand), typeof(bool), typeof(WebCamDetailsView));

        public static readonly BindableProperty IsFavoriteEnabledProperty =
            BindableProperty.Create(nameof(IsFavoriteEnabled), typeof(bool), typeof(WebCamDetailsView));

        public static readonly BindableProperty IsFavoriteProperty = 
            BindableProperty.Create(nameof(IsFavorite), typeof(bool), typeof(WebCamDetailsView));

        public static readonly BindableProperty NextCommandProperty =
            BindableProperty.Create(nameof(NextCommand), typeof(ICommand), typeof(WebCamDetailsView));

        public static readonly BindableProperty PreviousCommandProperty =
            BindableProperty.Create(nameof(PreviousCommand), typeof(ICommand), typeof(WebCamDetailsView));

        #endregion

        /// <summary>
        /// Plain fields, not bindable properties, so they cannot be binding targets; their setters
        /// still raise PropertyChanged, but OnPropertyChanged has no branch for them.
        /// </summary>
        private DelegateCommand close;
        private DelegateCommand switchDirectionOfView;

        public WebCamDetailsView()
        {
            InitializeComponent();
        }

        public ICommand BackCommand
        {
            get => (ICommand)GetValue(BackCommandProperty);
            set
            {
                // Skipping an equal value keeps the dispatch from running again, which matters
                // most for Details, whose branch rebuilds the chips.
                if (Equals(BackCommand, value))
                    return;

                SetValue(BackCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand ChipTappedCommand
        {
            get => (ICommand)GetValue(ChipTappedCommandProperty);
            set
            {
                if (Equals(ChipTappedCommand, value))
                    return;

                SetValue(ChipTappedCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public DelegateCommand Close
        {
            get => close;
            set
            {
                if (Equals(close, value))
                    return;

                close = value;
                OnPropertyChanged();
            }
        }

        public WebCamModel Details
        {
            get => (WebCamModel)GetValue(DetailsProperty);
            set
            {
                if (Equals(Details, value))
                    return;

                SetValue(DetailsProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand FavoriteCommand
        {
            get => (ICommand)GetValue(FavoriteCommandProperty);
            set
            {
                if (Equals(FavoriteCommand, value))
                    return;

                SetValue(FavoriteCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HideNextCommand
        {
            get => (bool)GetValue(HideNextCommandProperty);
            set
            {
                if (HideNextCommand == value)
                    return;

                SetValue(HideNextCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HidePreviousCommand
        {
            get => (bool)GetValue(HidePreviousCommandProperty);
            set
            {
                if (HidePreviousCommand == value)
                    return;

                SetValue(HidePreviousCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsFavorite
        {
            get => (bool)GetValue(IsFavoriteProperty);
            set
            {
                if (IsFavorite == value)
                    return;

                SetValue(IsFavoriteProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsFavoriteEnabled
        {
            get => (bool)GetValue(IsFavoriteEnabledProperty);
            set
            {
                if (IsFavoriteEnabled == value)
                    return;

                SetValue(IsFavoriteEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand NextCommand
        {
            get => (ICommand)GetValue(NextCommandProperty);
            set
            {
                if (Equals(NextCommand, value))
                    return;

                SetValue(NextCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand PreviousCommand
        {
            get => (ICommand)GetValue(PreviousCommandProperty);
            set
            {
                if (Equals(PreviousCommand, value))
                    return;

                SetValue(PreviousCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public DelegateCommand SwitchDirectionOfView
        {
            get => switchDirectionOfView;
            set
            {
                if (Equals(switchDirectionOfView, value))
                    return;

                switchDirectionOfView = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Dispatches on the property name, so each CLR setter must pass bridator
        /// BindableProperty's name. CallerMemberName does this because the setters share those
        /// names.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // A null Details matches none of the branches, so the controls keep showing the
            // previous webcam.
            if (propertyName == DetailsProperty.PropertyName && Details is not null)
            {
                var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

                // MainDisplayInfo gives the width in physical pixels, and dividing by the density
                // turns it into device-independent units. For example, 1080 px at density 2.75
                // gives about 392.7.
                WebViewControl.WidthRequest = mainDisplayInfo.Width / mainDisplayInfo.Density;

                RoadSignRect.RectangleBackgroundColor = Color.FromHex(Details.Road.BackgroundColorSign);
                RoadSignRect.RectangleBorderColor = Color.FromHex(Details.Road.BorderColorSign);
                RoadSignRect.TextColor = Color.FromHex(Details.Road.FontColorSign);
                RoadSignRect.Text = Details.Road.RoadShortTxt;
                FlagIcon.Source = Details.CountryIcon?.AsImageSource();
                // Falls back to Text when the model has no HeaderText.
                RoadDescriptionLabel.Text = Details.HeaderText ?? Details.Text;

                // Called directly so the stream URL and height are set for the new webcam at once,
                // without waiting for a layout pass. The null arguments are ignored by the
                // handler.
                WebCamDetailViewGrid_SizeChanged(null, null);

                NavigationBarControl.PreviousText = TranslationHelper.GetResource(TranslationKeys.WebcamPrevious);
                NavigationBarControl.NextText = TranslationHelper.GetResource(TranslationKeys.WebcamNext);

                // Clearing first keeps chips from an earlier Details from piling up.
                ChipStackPanel.Children.Clear();

                // Each chip takes the ChipTappedCommand value at this moment, so that command must
                // be set before Details, or the chips keep the old one. The chip whose model
                // equals Details is marked selected. A null WebCamGroup leaves the panel empty.
                Details.WebCamGroup?
                    .Select(x => new CustomButton
                    {
                        Text = x.Direction,
                        Command = ChipTappedCommand,
                        CommandParameter = x,
                        IsSelected = x == Details
                    })
                    .ForEach(x =>
                    {
                        // A dynamic resource lets the style be resolved or swapped later from the
                        // resource dictionaries.
                        x.SetDynamicResource(VisualElement.StyleProperty, "CustomButton1");

                        ChipStackPanel.Children.Add(x);
                    });

                UpdateStarIconSource();
            }
            else if (propertyName == NextCommandProperty.PropertyName)
            {
                NavigationBarControl.NextCommand = NextCommand;

                // The bar is shown while at least one navigation command is set, and hidden once
                // both are null.
                NavigationBarControl.IsVisible = NextCommand is not null || PreviousCommand is not null;
            }
            else if (propertyName == PreviousCommandProperty.PropertyName)
            {
                NavigationBarControl.PreviousCommand = PreviousCommand;

                NavigationBarControl.IsVisible = NextCommand is not null || PreviousCommand is not null;
            }
            else if (propertyName == HideNextCommandProperty.PropertyName)
            {
                NavigationBarControl.HideNextCommand = HideNextCommand;
            }
            else if (propertyName == HidePreviousCommandProperty.PropertyName)
            {
                NavigationBarControl.HidePreviousCommand = HidePreviousCommand;
            }
            else if (propertyName == BackCommandProperty.PropertyName)
            {
                // Without a command the back button stays hidden, matching bridator XAML default.
                _backButton.IsVisible = BackCommand is not null;
                _backButton.Command = BackCommand;
            }
            else if (propertyName == IsFavoriteEnabledProperty.PropertyName)
            {
                FavoriteFrame.IsVisible = IsFavoriteEnabled;
            }
            else if (propertyName == IsFavoriteProperty.PropertyName && Details is not null)
            {
                // The icon follows Details.IsFavorite, not this view's IsFavorite value, so the
                // model flag must already match.
                UpdateStarIconSource();
            }
        }

        private void Favorite_Tapped(object sender, System.EventArgs e)
        {
            // The model flag is toggled and the icon redrawn before the command runs, so
            // FavoriteCommand sees the new state. It gets no parameter and may be null. Details
            // must not be null here.
            Details.IsFavorite = !Details.IsFavorite;
            UpdateStarIconSource();
            FavoriteCommand?.Execute(null);
        }

        /// <summary>
        /// Reads Details.IsFavorite, so Details must be non-null. The help text describes what the
        /// next tap will do: remove when the star is filled, add when it is outlined.
        /// </summary>
        private void UpdateStarIconSource()
        {
            if (Details.IsFavorite)
            {
                // An embedded-resource name, so it must match the assembly's namespace and the
                // resource's file name exactly.
                StarIcon.IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.StarFilled.svg";
                AutomationProperties.SetHelpText(StarIcon, TranslationHelper.GetResource(TranslationKeys.WebcamClickFavoriteDelete));
            }
            else
            {
                StarIcon.IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.StarOutlined.svg";
                AutomationProperties.SetHelpText(StarIcon, TranslationHelper.GetResource(TranslationKeys.WebcamClickFavoriteAdd));
            }
        }

        /// <summary>
        /// Runs on every grid size change and once for each new Details, so the requested stream
        /// size follows the grid's current width.
        /// </summary>
        private void WebCamDetailViewGrid_SizeChanged(object sender, System.EventArgs e)
        {
            if (Details is null)
                return;

            // A zero width or height falls back to 352×288. This is written back into the model,
            // so later calls skip this check.
            if (Details.ImageWidth == default || Details.ImageHeight == default)
            {
                Details.ImageWidth = 352;
                Details.ImageHeight = 288;
            }

            var imageRatio = (double)(Details.ImageWidth / Details.ImageHeight);
            var parentWidth = System.Math.Ceiling(WebCamDetailViewGrid.Width);
            // The width is rounded up and the height rounded down. For example, a width of 391.5
            // becomes 392, and with a ratio of 1.5 the height becomes floor(261.33) = 261.
            var adjustedHeight = System.Math.Floor(parentWidth / imageRatio);

            // A null or malformed StreamUrl makes the UriBuilder constructor throw.
            var uriBuilder = new System.UriBuilder(Details.StreamUrl);
            var queryParams = System.Web.HttpUtility.ParseQueryString(uriBuilder.Query);

            // Removing before adding leaves exactly one width and one height, replacing any that
            // StreamUrl already had.
            queryParams.Remove("width");
            queryParams.Remove("height");
            // InvariantCulture keeps a dot as the decimal separator whatever the device culture
            // is.
            queryParams.Add("width", parentWidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
            queryParams.Add("height", adjustedHeight.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // The collection from ParseQueryString turns back into an encoded query string through
            // ToString.
            uriBuilder.Query = queryParams.ToString();

            // The web view's height matches the height requested from the stream, so the frame
            // fills it without letterboxing.
            WebViewControl.HeightRequest = adjustedHeight;
            WebViewControl.Source = new System.Uri(uriBuilder.ToString());
        }
    }
}
