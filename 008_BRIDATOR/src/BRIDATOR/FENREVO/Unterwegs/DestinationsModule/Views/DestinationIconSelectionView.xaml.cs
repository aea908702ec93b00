/*
 * Lets the user pick a destination symbol and colour, or keep a photo, and mirrors the choice in a
 * preview button and in the bound IIconInformation. Setting IconInformation drives the buttons
 * from the model through OnPropertyChanged, while clicks go the other way through the same
 * SetActive helpers. Those helpers write ImageSource and IconColor back into the model whenever
 * one is bound. A photo is any image source outside the shared resource namespace; it blocks
 * colour picking and is shown as grey.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DestinationsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DestinationIconSelectionView : ContentView
    {
        /// <summary>
        /// Defaults to null; until a model is bound, selections only change the visible buttons and
        /// the preview.
        /// </summary>
        public static BindableProperty IconInformationProperty = BindableProperty.Create("IconInformation", typeof (IIconInformation), typeof (DestinationIconSelectionView), null, BindingMode.TwoWay);

        /// <summary>
        /// Shown and stored when no symbol is chosen, or when a stored source matches no symbol
        /// button.
        /// </summary>
        private const string DefaultIconSource = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.LocationPin.svg";
        private readonly HashSet<RoundedButton> _colorButtons;
        /// <summary>
        /// Keys are the plain symbol buttons and values are their active twins. The map is built
        /// after InitializeComponent because the named buttons exist only then.
        /// </summary>
        private readonly Dictionary<RoundedButton, RoundedButton> _iconButtons;

        public DestinationIconSelectionView()
        {
            InitializeComponent();
            _iconButtons = new Dictionary<RoundedButton, RoundedButton>
            {
                {HomeButton, ActiveHomeButton},
                {PersoneButton, ActivePersoneButton},
                {TrainButton, ActiveTrainButton},
                {HotelButton, ActiveHotelButton},
                {BallButton, ActiveBallButton},
                {OfficeButton, ActiveOfficeButton},
                {SchoolButton, ActiveSchoolButton},
                {StarButton, ActiveStarButton},
                {HeartButton, ActiveHeartButton},
                {GolfButton, ActiveGolfButton},
                {BarButton, ActiveBarButton},
                {ShopButton, ActiveShopButton}
            };
            _colorButtons = new HashSet<RoundedButton>
            {
                RedButton,
                YellowButton,
                GreenButton,
                BlueButton,
                VioletButton,
                GrayButton
            };
            // Starts with a grey highlight and preview. IconInformation is still null here, so
            // nothing is written to a model.
            SetActiveColorButton(GrayButton);
        }

        public IIconInformation IconInformation
        {
            get => (IIconInformation) GetValue(IconInformationProperty);
            set
            {
                // Skips both notifications when the same model is set again, so the buttons are
                // not reset for an unchanged value.
                if (Equals(IconInformation, value))
                    return;
                SetValue(IconInformationProperty, value);
                OnPropertyChanged(nameof(IsPhoto));
                OnPropertyChanged(nameof(IconInformation));
            }
        }

        /// <summary>
        /// A null ImageSource gives null == false, which is false, so it counts as a symbol; a
        /// source without the resource prefix gives true. IconInformation itself must be set before
        /// this is read.
        /// </summary>
        private bool IsPhoto => IconInformation.ImageSource?.Contains("BRIDATOR.FENREVO.Unterwegs.Common.Resources") == false;

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Reacts only when a non-null model is present; clearing the model leaves the current
            // selection on screen.
            if (propertyName == IconInformationProperty.PropertyName && IconInformation != null)
            {
                if (IsPhoto)
                {
                    // A photo keeps bridator image but is shown with the grey selection; the colour is
                    // then cleared, since SetActiveColorButton has just written grey into
                    // IconColor.
                    SetActiveColorButton(GrayButton);
                    IconInformation.IconColor = null;
                    SetImageSource(IconInformation.ImageSource);
                }
                else
                {
                    // An unknown source falls back to the default pin, and that pin is written
                    // back into the model. A colour hex that matches no button leaves the previous
                    // colour highlight in place.
                    SetActiveIconButton(IconInformation.ImageSource);
                    SetActiveColorButton(IconInformation.IconColor);
                }
            }
        }

        private void ColorButton_Clicked(object sender, EventArgs e)
        {
            // Photos stay grey, so colour clicks are ignored for them.
            if (!(sender is RoundedButton colorButton) || IsPhoto)
                return;
            SetActiveColorButton(colorButton);
        }

        private void IconButton_Clicked(object sender, EventArgs e)
        {
            if (!(sender is RoundedButton iconButton))
                return;

            // A photo clears the colour, so choosing a symbol afterwards first restores grey to
            // give the symbol a colour.
            if (IconInformation.IconColor == null)
                SetActiveColorButton(GrayButton);

            SetActiveIconButton(iconButton);
        }

        /// <summary>
        /// Resets the choice to a grey default pin, and to the model as well when one is bound.
        /// </summary>
        private void PreviewButton_DecorationClicked(object sender, EventArgs e)
        {
            SetActiveColorButton(GrayButton);
            SetDefaultActiveIconButton();
        }

        /// <summary>
        /// Stored values come from Color.ToHex in the other overload, so they match again on
        /// reload; case is ignored.
        /// </summary>
        private void SetActiveColorButton(string colorHex)
        {
            foreach (var colorButton in _colorButtons)
            {
                // Compares against the fill Color, so the highlight border of the active button
                // does not affect which button matches.
                if (colorButton.Color.ToHex().Equals(colorHex, StringComparison.OrdinalIgnoreCase))
                {
                    SetActiveColorButton(colorButton);
                    return;
                }
            }
        }

        private void SetActiveColorButton(RoundedButton colorButton)
        {
            if (colorButton == null)
                return;

            // Restoring each border to bridator fill colour removes the highlight from the previous
            // choice before the new one is marked.
            foreach (var button in _colorButtons)
                button.BorderColor = button.Color;

            colorButton.BorderColor = Color.Gray;
            PreviewButton.Color = colorButton.Color;

            if (IconInformation != null)
                IconInformation.IconColor = colorButton.Color.ToHex();
        }

        /// <summary>
        /// A null source, or one that no button shows, falls back to the default pin; case is
        /// ignored.
        /// </summary>
        private void SetActiveIconButton(string iconSource)
        {
            foreach (var iconButton in _iconButtons.Keys)
            {
                if (iconButton.IconSource.Equals(iconSource, StringComparison.OrdinalIgnoreCase))
                {
                    SetActiveIconButton(iconButton);
                    return;
                }
            }

            SetDefaultActiveIconButton();
        }

        private void SetActiveIconButton(RoundedButton iconButton)
        {
            if (iconButton == null)
                return;

            // Each symbol has a plain button and an "active" twin; exactly one of each pair is
            // visible, and the chosen symbol shows bridator active twin.
            foreach (var iconButtonPair in _iconButtons)
            {
                iconButtonPair.Key.IsVisible = true;
                iconButtonPair.Value.IsVisible = false;
            }

            iconButton.IsVisible = false;
            // The button must be one of the plain keys; an active twin or any other button makes
            // this lookup throw KeyNotFoundException.
            _iconButtons[iconButton].IsVisible = true;

            SetImageSource(iconButton.IconSource);
        }

        /// <summary>
        /// Resets visibility as a selection does but shows no active twin, so no symbol appears
        /// chosen.
        /// </summary>
        private void SetDefaultActiveIconButton()
        {
            foreach (var iconButtonPair in _iconButtons)
            {
                iconButtonPair.Key.IsVisible = true;
                iconButtonPair.Value.IsVisible = false;
            }
            SetImageSource(DefaultIconSource);
        }

        /// <summary>
        /// The single place where the preview's image source and the model's image source are kept
        /// equal.
        /// </summary>
        private void SetImageSource(string imageSource)
        {
            PreviewButton.IconSource = imageSource;

            if (IconInformation != null)
                IconInformation.ImageSource = imageSource;
        }
    }
}
