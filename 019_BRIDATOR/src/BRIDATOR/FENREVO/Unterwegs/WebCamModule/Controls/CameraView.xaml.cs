/*
 * Shows one webcam as a card with a road label, a viewing direction, a country flag, a sized
 * preview image and a favourite star. The bindable properties feed the OnPropertyChanged override:
 * a new WebCamModel fills the labels, picks a fallback tap command, builds the preview URL and
 * refreshes the star and the screen-reader text. Grid_SizeChanged rebuilds the preview once the
 * card has a real width. The two tap handlers toggle the model's favourite flag or run the webcam
 * command.
 */
using FFImageLoading.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.Models.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Events;
using Prism.Ioc;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.WebCamModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CameraView : ContentView
    {
        /// <summary>
        /// All six properties default to TwoWay binding and have no explicit default, so the bool
        /// ones start false and the others start null.
        /// </summary>
        public static readonly BindableProperty IsFavoriteEnabledProperty =
            BindableProperty.Create(nameof(IsFavoriteEnabled), typeof(bool), typeof(CameraView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IsFavoriteProperty =
            BindableProperty.Create(nameof(IsFavorite), typeof(bool), typeof(CameraView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty StarCommandProperty =
            BindableProperty.Create(nameof(StarCommand), typeof(ICommand), typeof(CameraView), defaultBindingMode: BindingMode.TwoWay);
        
        public static readonly BindableProperty WebcamCommandParameterProperty =
            BindableProperty.Create(nameof(WebcamCommandParameter), typeof(object), typeof(CameraView), defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty WebcamCommandProperty =
            BindableProperty.Create(nameof(WebcamCommand), typeof(ICommand), typeof(CameraView), defaultBindingMode: BindingMode.TwoWay);
        
        public static readonly BindableProperty WebCamModelProperty =
            BindableProperty.Create(nameof(WebCamModel), typeof(WebCamModel), typeof(CameraView), defaultBindingMode: BindingMode.TwoWay);

        public CameraView()
        {
            // Builds the named XAML elements that OnPropertyChanged writes to, so no property
            // change should reach it before this runs.
            InitializeComponent();
        }
        
        public bool IsFavoriteEnabled
        {
            get => (bool) GetValue(IsFavoriteEnabledProperty);
            // Bindings write through SetValue and skip this setter, but BindableObject still
            // raises OnPropertyChanged with the property name, so the override below reacts either
            // way.
            set
            {
                // Equal values return early so the view does not re-run bridator update logic.
                if (IsFavoriteEnabled == value)
                {
                    return;
                }

                SetValue(IsFavoriteEnabledProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsFavorite
        {
            get => (bool) GetValue(IsFavoriteProperty);
            set
            {
                if (IsFavorite == value)
                {
                    return;
                }

                SetValue(IsFavoriteProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand StarCommand
        {
            get => (ICommand) GetValue(StarCommandProperty);
            set
            {
                if (Equals(StarCommand, value))
                {
                    return;
                }

                SetValue(StarCommandProperty, value);
                OnPropertyChanged();
            }
        }
        public ICommand WebcamCommand
        {
            get => (ICommand) GetValue(WebcamCommandProperty);
            set
            {
                if (Equals(WebcamCommand, value))
                {
                    return;
                }

                SetValue(WebcamCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object WebcamCommandParameter
        {
            get => GetValue(WebcamCommandParameterProperty);
            set
            {
                if (Equals(WebcamCommandParameter, value))
                {
                    return;
                }

                SetValue(WebcamCommandParameterProperty, value);
                OnPropertyChanged();
            }
        }

        public WebCamModel WebCamModel
        {
            get => (WebCamModel) GetValue(WebCamModelProperty);
            set
            {
                // Equals compares the model by bridator own equality, so an equal model does not
                // refresh labels or the image.
                if (Equals(WebCamModel, value))
                {
                    return;
                }

                SetValue(WebCamModelProperty, value);
                OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(WebCamModel):
                {
                    if (WebCamModel != null)
                    {
                        // With a RoadShortTxt of "A1", a Kilometers value of 12.5 and a culture
                        // that uses two decimals and a dot, this reads "A1 - km 12.50". A null
                        // Road leaves only " - km 12.50".
                        RoadDescriptionLabel.Text = $"{WebCamModel.Road?.RoadShortTxt} - km {WebCamModel.Kilometers:F}";
                        ViewingDirectionLabel.Text = WebCamModel.Direction;
                        FlagIcon.IconSource = ImageHelper.GetFromCountryCode(WebCamModel.Road?.CountryCode);

                        // A command bound from outside wins, and the model's ShowDetailsCommand is
                        // only a fallback. Once assigned, a later model does not replace it,
                        // because WebcamCommand is no longer null.
                        if (WebcamCommand == null)
                        {
                            WebcamCommand = WebCamModel.ShowDetailsCommand;
                        }
                        InitPreviewImage();
                        // Applies the IsFavorite flag that may have been set before the model
                        // arrived. This runs before SetAccessibilityText, which reads the labels
                        // filled just above.
                        UpdateFavoriteIcon(IsFavorite);
                        SetAccessibilityText();
                    }
                        
                    return;
                }
                case nameof(IsFavoriteEnabled):
                {
                    FavoriteFrame.IsVisible = IsFavoriteEnabled;
                    break;
                }
                case nameof(IsFavorite):
                {
                    // The icon is only refreshed once a model is present; setting the model
                    // refreshes it from the flag set before.
                    if (WebCamModel != null)
                    {
                        UpdateFavoriteIcon(IsFavorite);
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// Fires when the grid is resized, which also covers the first real layout pass.
        /// </summary>
        private void Grid_SizeChanged(object sender, EventArgs e)
        {
            // The model may not be bound yet when the grid is first laid out; setting it sizes
            // the image then.
            if (WebCamModel != null)
            {
                InitPreviewImage();
            }
        }

        /// <summary>
        /// Expects WebCamModel to be non-null, because both callers check it first.
        /// </summary>
        private void InitPreviewImage()
        {
            //Default Size
            if (WebCamModel.ImageWidth == 0 || WebCamModel.ImageHeight == 0)
            {
                // These fallback dimensions are written back into the model, so later calls see
                // them as the real size.
                WebCamModel.ImageWidth = 352;
                WebCamModel.ImageHeight = 288;
            }

            // Calculate image resolution required
            var ratio = WebCamModel.ImageWidth / WebCamModel.ImageHeight;
            // Before the first layout pass MainFrame has no measured width, so the first call may
            // produce an unusable size. The call from Grid_SizeChanged corrects it once the frame
            // is measured.
            var currentWidth = Math.Ceiling(MainFrame.Width);
            // The height keeps the picture's aspect: for a width of 351.2 rounded up to 352 and a
            // ratio r, the height is Floor(352 / r).
            var calculatedHeight = Math.Floor(currentWidth / (double)ratio);

            // Create new image url
            var newImageUrlBuilder = new UriBuilder(WebCamModel.ImageUrl);

            NameValueCollection query = System.Web.HttpUtility.ParseQueryString(newImageUrlBuilder.Query);
            // Removing before adding keeps exactly one width and one height in the query, even if
            // ImageUrl already carried them.
            query.Remove("width");
            query.Remove("height");
            // Invariant culture keeps culture-specific formatting out of the numbers placed in the
            // URL.
            query.Add("width", currentWidth.ToString(CultureInfo.InvariantCulture));
            query.Add("height", calculatedHeight.ToString(CultureInfo.InvariantCulture));

            // The collection returned by ParseQueryString serialises back to an encoded query
            // string, and any other parameters are kept.
            newImageUrlBuilder.Query = query.ToString();

            // Set Preview image size and source
            PreviewImage.HeightRequest = calculatedHeight;
            // Each card width yields a different URL, so each size gets bridator own cache entry for
            // one hour.
            PreviewImage.CacheDuration = TimeSpan.FromHours(1);
            PreviewImage.Source = new Uri(newImageUrlBuilder.ToString());
        }

        private void SetAccessibilityText()
        {
            var roadDescription = RoadDescriptionLabel?.Text;
            var viewDirection = $"{TranslationHelper.GetResource(TranslationKeys.DirectionOfView)}, {ViewingDirectionLabel?.Text}";
            var addressText = TranslationHelper.GetResource(TranslationKeys.WebcamClickToShowDetail);
            // The ?? operator binds tighter than ?:, so a missing model counts as not favourite.
            // In that case the segment is null and shows up empty between two semicolons.
            var isFavorite = WebCamModel?.IsFavorite ?? false
                ? TranslationHelper.GetResource(TranslationKeys.AccessibilityFavorite)
                : null;

            // A non-favourite card gives text such as "A1 - km 12.50; <direction label>, North; ;
            // <detail hint>".
            var completeText = $"{roadDescription}; {viewDirection}; {isFavorite}; {addressText}";

            // The whole card is announced as one element. The grid and bridator children are kept out
            // of the accessible tree in XAML.
            AutomationProperties.SetName(MainFrame, completeText);
        }

        private void StarRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only the model's flag is flipped here, and the view's IsFavorite property keeps its
            // old value. The icon and the spoken text follow the model's new value.
            WebCamModel.IsFavorite = !WebCamModel.IsFavorite;

            UpdateFavoriteIcon(WebCamModel.IsFavorite);
            SetAccessibilityText();

            // The command's owner confirms the change with a snackbar.
            StarCommand?.Execute(WebCamModel);
        }

        /// <summary>
        /// Keeps the star image and bridator screen-reader hint in step. The hint always names the
        /// action a tap will perform next.
        /// </summary>
        private void UpdateFavoriteIcon(bool isFavorite)
        {
            if (isFavorite)
            {
                // The filled star means the webcam is already a favourite, so the help text offers
                // removal.
                StarIcon.IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.StarFilled.svg";

                var tooltipTextFavoriteDelete = TranslationHelper.GetResource(TranslationKeys.WebcamClickFavoriteDelete);
                AutomationProperties.SetHelpText(FavoriteFrame, tooltipTextFavoriteDelete);
            }
            else
            {
                StarIcon.IconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.StarOutlined.svg";

                var tooltipTextFavoriteAdd = TranslationHelper.GetResource(TranslationKeys.WebcamClickFavoriteAdd);
                AutomationProperties.SetHelpText(FavoriteFrame, tooltipTextFavoriteAdd);
            }
        }

        private void WebcamRecognizer_Tapped(object sender, EventArgs e)
        {
            // CanExecute is not consulted. When the parameter is unbound, the command receives
            // null, including the model's fallback ShowDetailsCommand.
            WebcamCommand?.Execute(WebcamCommandParameter);
        }
    }
}
