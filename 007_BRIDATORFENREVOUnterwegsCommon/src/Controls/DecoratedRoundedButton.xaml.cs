/*
 * Extends a rounded labelled button with an optional decoration icon that has its own tap
 * handling. Choosing a decoration kind through Decoration makes the OnPropertyChanged override
 * pick an embedded icon resource, a translated accessible text and icon bounds. Setting
 * DecorationColor builds the decoration brush, but only while a decoration is chosen.
 * TapGestureRecognizer_Tapped raises DecorationClicked and then runs DecorationCommand.
 */
using System;
using BRIDATOR.FENREVO.Unterwegs.Common.Enums;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DecoratedRoundedButton : RoundedButtonWithLabel
    {
        public static readonly BindableProperty DecorationColorProperty = BindableProperty.Create(nameof(DecorationColor), typeof(Color), typeof(DecoratedRoundedButton));
        public static readonly BindableProperty DecorationProperty = BindableProperty.Create(nameof(Decoration), typeof(ButtonDecoration), typeof(DecoratedRoundedButton), ButtonDecoration.None);
        /// <summary>
        /// These four bindable property fields are private, so outside this class only their
        /// wrapper properties are reachable.
        /// </summary>
        private static readonly BindableProperty DecorationBrushProperty = BindableProperty.Create(nameof(DecorationBrush), typeof(SolidColorBrush), typeof(DecoratedRoundedButton));
        private static readonly BindableProperty DecorationCommandProperty = BindableProperty.Create(nameof(DecorationCommand), typeof(ICommand), typeof(DecoratedRoundedButton));
		private static readonly BindableProperty DecorationIconBoundsProperty = BindableProperty.Create(nameof(DecorationIconBounds), typeof(Rectangle), typeof(DecoratedRoundedButton));
		private static readonly BindableProperty DecorationIconProperty = BindableProperty.Create(nameof(DecorationIcon), typeof(string), typeof(DecoratedRoundedButton));
		/// <summary>
		/// Backing field for the accessible text, which is a plain property rather than a bindable
		/// one.
		/// </summary>
		private string _decorationIconAccessibleText;

		/// <summary>
		/// Starts with the same bounds the Close decoration uses (height 15); choosing Edit later
		/// changes the height to 14.
		/// </summary>
		public DecoratedRoundedButton()
        {
            InitializeComponent();

            //Slightly shifted from the center
            DecorationIconBounds = new Rectangle(55, 2, 10, 15);
        }

		public event EventHandler DecorationClicked;
        public ButtonDecoration Decoration
        {
            get => (ButtonDecoration)GetValue(DecorationProperty);
            set
            {
                // Returning early on an equal value keeps the override from running the decoration
                // switch again and reassigning icon, text and bounds.
                if (Decoration == value) return;
                SetValue(DecorationProperty, value);
                OnPropertyChanged();
            }
        }

        public SolidColorBrush DecorationBrush
        {
            get => (SolidColorBrush)GetValue(DecorationBrushProperty);
            set
            {
                if (Equals(DecorationBrush, value)) return;
                SetValue(DecorationBrushProperty, value);
                OnPropertyChanged();
            }
        }

        public Color DecorationColor
        {
            get => (Color)GetValue(DecorationColorProperty);
            set
            {
                if (DecorationColor == value) return;
                SetValue(DecorationColorProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand DecorationCommand
        {
            get => (ICommand)GetValue(DecorationCommandProperty);
            set
            {
                if (Equals(DecorationCommand, value)) return;
                SetValue(DecorationCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public string DecorationIcon
        {
            get => (string)GetValue(DecorationIconProperty);
            set
            {
                if (string.Equals(DecorationIcon, value, StringComparison.Ordinal)) return;
                SetValue(DecorationIconProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Since this property has no bindable property, its only change notification is the
        /// OnPropertyChanged call in this setter, named through CallerMemberName.
        /// </summary>
        public string DecorationIconAccessibleText
        {
            get => _decorationIconAccessibleText;
            set
            {
                if (string.Equals(_decorationIconAccessibleText, value, StringComparison.Ordinal))
                    return;

                _decorationIconAccessibleText = value;
                OnPropertyChanged();
            }
        }
        public Rectangle DecorationIconBounds
        {
            get => (Rectangle)GetValue(DecorationIconBoundsProperty);
            set
            {
                if (DecorationIconBounds == value) return;
                SetValue(DecorationIconBoundsProperty, value);
                OnPropertyChanged();
            }
        }

		/// <summary>
		/// Every change notification passes through here after the base handler, and the reaction
		/// depends only on the property name, not on the old value.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName.Equals(DecorationProperty.PropertyName))
            {
                switch (Decoration)
                {
                    // None assigns nothing, so icon, accessible text and bounds keep whatever
                    // values they had before.
                    case ButtonDecoration.None:
                        break;
                    // Edit and Close differ in the embedded resource name of the icon, the
                    // translation key for the accessible text and the icon height (14 versus 15).
                    case ButtonDecoration.Edit:
                        DecorationIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Edit.svg";
                        DecorationIconAccessibleText = TranslationHelper.GetResource(BRIDATOR.FENREVO.Unterwegs.Common.RESX.TranslationKeys.Edit);

						//Slightly shifted from the center
						DecorationIconBounds = new Rectangle(55, 2, 10, 14);
                        break;
                    case ButtonDecoration.Close:
                        DecorationIcon = "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Close.svg";
                        DecorationIconAccessibleText = TranslationHelper.GetResource(BRIDATOR.FENREVO.Unterwegs.Common.RESX.TranslationKeys.Delete);

						//Slightly shifted from the center
						DecorationIconBounds = new Rectangle(55, 2, 10, 15);
                        break;
                }
            }

            // A color set while Decoration is None leaves DecorationBrush unchanged, and choosing
            // a decoration afterwards does not rebuild the brush from the stored color.
            if (propertyName.Equals(DecorationColorProperty.PropertyName))
            {
                if (Decoration != ButtonDecoration.None)
                {
                    DecorationBrush = new SolidColorBrush(DecorationColor);
                }
            }
        }

        /// <summary>
        /// Listeners of DecorationClicked run before the command, which is executed with a null
        /// parameter; the event or the command may be unset, and each is skipped if so.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            DecorationClicked?.Invoke(this, e);
            DecorationCommand?.Execute(null);
        }
    }
}
