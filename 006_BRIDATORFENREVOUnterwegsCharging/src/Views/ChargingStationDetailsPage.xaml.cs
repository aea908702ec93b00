/*
 * Shows one charging station's details. The constructor binds Details to the binding context's
 * "SelectedChargingStation" and sets neutral icons and the base source text. Each change of
 * Details goes through OnPropertyChanged, which fills the labels, icons, charger list and source
 * text from the model. It then refreshes the accessibility names and help texts. Those helpers
 * read Details without a null check, so they rely on running after the guard there.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using BRIDATOR.FENREVO.Unterwegs.Common;
using BRIDATOR.FENREVO.Unterwegs.Common.Helper;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.SimpleTypes;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Views
{
	/// <summary>
	///     A details page showing the details of a charging station
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChargingStationDetailsPage
	{
		/// <summary>
		/// The source-labelling resource is a format string whose placeholder is filled with the
		/// station source name.
		/// </summary>
		private static string BaseSourceInformationText => string.Format(TranslationHelper.GetResource(TranslationKeys.SourceLabelling), TranslationHelper.GetResource(TranslationKeys.ChargingStationSource));

		/// <summary>
		/// Appends the price information note to the base text, separated by a comma.
		/// </summary>
		private static string SourceInformationWithPriceInformationText => string.Join(", ",
			BaseSourceInformationText,
			TranslationHelper.GetResource(TranslationKeys.ChargerPriceInfoText));

		public static readonly BindableProperty DetailsProperty = BindableProperty.Create(
			nameof(Details),
			typeof(EChargingStationModel),
			typeof(ChargingStationDetailsPage),
			defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		///     Constructs a new <see cref="ChargingStationDetailsPage" />.
		/// </summary>
		public ChargingStationDetailsPage()
		{
			InitializeComponent();

			// Until a station arrives, both icons show the "not available" state and the source
			// text has no price note.
			this.SetBinding(DetailsProperty, "SelectedChargingStation");
			_renewableEnergyIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(false);
			_freeParkingIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(false);
			_sourceInformation.Text = BaseSourceInformationText;
		}

		/// <summary>
		///     Gets or sets the details to show
		/// </summary>
		public EChargingStationModel Details
		{
			get => (EChargingStationModel) GetValue(DetailsProperty);
			set
			{
				// An equal value returns before SetValue, so assigning the same model again
				// triggers no refresh.
				if (Equals(Details, value))
				{
					return;
				}

				SetValue(DetailsProperty,value);
				OnPropertyChanged();
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// A null Details returns early, so the texts from the previous station stay on screen.
			if (propertyName != DetailsProperty.PropertyName || Details == null)
			{
				return;
			}

			// A missing website or phone number shows "-" instead of an empty label.
			_url.Text = Details.Website ?? "-";
			_phone.Text = Details.Telephone ?? "-";
			_companyName.Text = Details.Organization;
			_companyAddress.Text = Details.FullAddress;
			_openingHours.Text = Details.OpeningHoursText;
			_freeParkingIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(Details.FreeParking);
			_renewableEnergyIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(Details.GreenEnergy);

			// Each charging point is copied into an InternalChargingPoint, and AuthenticationMode
			// is split on "|", so "A|B" becomes two entries. A null ChargingPoints sets a null
			// items source.
			BindableLayout.SetItemsSource(_chargers, Details.ChargingPoints?.Select(x => new InternalChargingPoint
			{
				CapacityKwh = x.CapacityKwh,
				ConnectorType = x.ConnectorType,
				AuthenticationMode = x.AuthenticationMode?.Split("|"),
				PriceLink = x.PriceLink
			}));

			// The price note is added only when at least one point has a non-blank PoiId. A null
			// ChargingPoints falls back to false through "?? false".
			_sourceInformation.Text = Details.ChargingPoints?.Any(point => 
				!string.IsNullOrWhiteSpace(point.PoiId)) ?? false
				? SourceInformationWithPriceInformationText
				: BaseSourceInformationText;

			// Runs last so the accessibility texts match the values just set.
			SetAllAccessibilityTexts();
		}

		private void SetAllAccessibilityTexts()
		{
			SetFreeParkingAccessibilityText();
			SetRenewableEnergyAccessibilityText();
			SetPhoneNumberAccessibilityText();
			SetWebsiteAccessibilityText();
		}

		private void SetFreeParkingAccessibilityText()
		{
			// "??" binds tighter than "?:", so a null Details or false FreeParking yields the "No"
			// text.
			string helpText = Details?.FreeParking ?? false ? TranslationHelper.GetResource(TranslationKeys.Yes) :
				TranslationHelper.GetResource(TranslationKeys.No);
			AutomationProperties.SetHelpText(_freeParkingIcon, helpText);
		}

		private void SetPhoneNumberAccessibilityText()
		{
			// The name reads as the spoken label, a comma and the raw number. Unlike the visible
			// label, a null Telephone appends nothing.
			StringBuilder sb = new StringBuilder();
			sb.Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityPhoneNumber));
			sb.Append(", ");
			sb.Append(Details.Telephone);

			AutomationProperties.SetName(_phone, sb.ToString());
			AutomationProperties.SetHelpText(_phone,
				TranslationHelper.GetResource(TranslationKeys.AccessibilityDoubleClickToCall));
		}

		private void SetRenewableEnergyAccessibilityText()
		{
			string helpText = Details?.GreenEnergy ?? false ? TranslationHelper.GetResource(TranslationKeys.Yes) :
				TranslationHelper.GetResource(TranslationKeys.No);
            AutomationProperties.SetHelpText(_renewableEnergyIcon, helpText);
		}

		private void SetWebsiteAccessibilityText()
		{
			// Built the same way as the phone name, and a null Website likewise appends nothing.
			StringBuilder sb = new StringBuilder();
			sb.Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityWebsite));
			sb.Append(", ");
			sb.Append(Details.Website);

			AutomationProperties.SetName(_url, sb.ToString());
			AutomationProperties.SetHelpText(_url,
				TranslationHelper.GetResource(TranslationKeys.AccessibilityDoubleClickToOpenWebPage));
		}
	}
}
