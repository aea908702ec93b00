/*
 * Shows a radius in kilometres inside a translated text and lets a button toggle extra
 * information. Setting RadiusInKm, directly or through binding, leads to OnPropertyChanged, which
 * fills the translated template loaded in the constructor and writes it into the radius label.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapInfoBox : ContentView
    {
        public static readonly BindableProperty RadiusInKmProperty = BindableProperty.Create(
            nameof(RadiusInKm),
            typeof(double),
            typeof(MapInfoBox));

        private readonly string _radiusText;

        public MapInfoBox()
        {
            InitializeComponent();
            // The template is read once per instance, after InitializeComponent has created the
            // named elements.
            _radiusText = TranslationHelper.GetResource(RESX.TranslationKeys.Radius);
        }

        public double RadiusInKm
        {
            get => (double)GetValue(RadiusInKmProperty);
            set
            {
                // Skips the store when the radius is unchanged.
                if (RadiusInKm == value) return;
                SetValue(RadiusInKmProperty, value);

                OnPropertyChanged(nameof(RadiusInKm));
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == RadiusInKmProperty.PropertyName)
            {
                // Runs on every radius change, so the label always shows the current value.
                _radiusInfo.Text = string.Format(_radiusText, RadiusInKm);
            }
        }

        private void CustomButton_Clicked(object sender, EventArgs e)
        {
            // Each click flips both elements independently, so their starting visibility in the
            // XAML decides which one is shown.
            _informationButton.IsVisible = !_informationButton.IsVisible;

            _informationContent.IsVisible = !_informationContent.IsVisible;
        }
    }
}
