/*
 * Shows one sales location as a tappable preview card. The bindable Model drives everything:
 * whenever a change to it is raised, OnPropertyChanged copies its name, street, zip and city into
 * the labels, toggles the three vignette and toll icons, and then rebuilds the screen reader name
 * from those controls. A tap hands the current Model to the bound Command.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using Prism.Commands;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalesLocationPreviewItem : ContentView
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SalesLocationPreviewItem));
        public static readonly BindableProperty ModelProperty = BindableProperty.Create(nameof(Model), typeof(SalesLocationModel), typeof(SalesLocationPreviewItem));

        public SalesLocationPreviewItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter skips equal values, so assigning the same command again raises no change
        /// notification.
        /// </summary>
        public DelegateCommand<SalesLocationModel> Command
        {
            get => (DelegateCommand<SalesLocationModel>)GetValue(CommandProperty);
            set
            {
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }

        public SalesLocationModel Model
        {
            get => (SalesLocationModel)GetValue(ModelProperty);
            set
            {
                if (Equals(Model, value))
                {
                    return;
                }

                SetValue(ModelProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null Model leaves the previous texts and icons in place. SetAccessibilityText must run
        /// last because it reads the label texts and icon visibility set just above.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ModelProperty.PropertyName && Model != null)
            {
                _name.Text = Model.PosName;
                _address.Text = Model.Street;
                _postalCode.Text = $"{Model.Zip} {Model.City}";
                _regularVignette.IsVisible = Model.HasVignette;
                _digitalVignette.IsVisible = Model.HasDivi;
                _goMaut.IsVisible = Model.HasGo;
                SetAccessibilityText();
            }
        }

        /// <summary>
        /// Does nothing when no command is bound; otherwise the command receives the current Model,
        /// which may be null.
        /// </summary>
        private void Preview_Tapped(object sender, EventArgs e)
        {
            Command?.Execute(Model);
        }

        /// <summary>
        /// Builds the name from the controls, not the model. For name A, street B, zip 1010 and
        /// city C with the digital vignette and GoMaut shown, it gives "A, B, 1010 C. " followed by
        /// the translated digital vignette text, a comma and the GoMaut text.
        /// </summary>
        private void SetAccessibilityText()
        {
            string positionText = $"{_name.Text}, {_address.Text}, {_postalCode.Text}";
            string vignettenText = "";

            if (_digitalVignette.IsVisible)
            {
                vignettenText = vignettenText + TranslationHelper.GetResource(TranslationKeys.Divi) + ", ";
            }

            if (_regularVignette.IsVisible)
            {
                vignettenText = vignettenText + TranslationHelper.GetResource(TranslationKeys.RegularVignette) + ", ";
            }

            if (_goMaut.IsVisible)
            {
                vignettenText += TranslationHelper.GetResource(TranslationKeys.GoMaut);
            }

            string accessibilityLabel = $"{positionText}. {vignettenText}";
            AutomationProperties.SetName(this, accessibilityLabel);
        }
    }
}
