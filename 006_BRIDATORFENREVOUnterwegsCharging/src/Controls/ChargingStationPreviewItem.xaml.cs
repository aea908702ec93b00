/*
 * A tappable card that shows a charging station's company name, address and two yes/no
 * availability icons. Six bindable properties hold its values; each setter ignores an unchanged
 * value, stores a new one and raises a property change. The overridden OnPropertyChanged copies
 * the changed value into the matching child element and rebuilds the screen-reader name. A tap
 * runs OnTapCommand with CommandParameter.
 */
using Prism.Ioc;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helper;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;

namespace BRIDATOR.FENREVO.Unterwegs.ChargingStationModule.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChargingStationPreviewItem : ContentView
	{
		/// <summary>
		/// Registered with nameof, so the name this property reports on change is the same string
		/// the switch in OnPropertyChanged matches; with no default given, a string starts as null.
		/// </summary>
		public static readonly BindableProperty AddressProperty =
			BindableProperty.Create(nameof(Address), typeof(string), typeof(ChargingStationPreviewItem));
		
		public static readonly BindableProperty CommandParameterProperty =
			BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ChargingStationPreviewItem));

		public static readonly BindableProperty CompanyNameProperty =
			BindableProperty.Create(nameof(CompanyName), typeof(string), typeof(ChargingStationPreviewItem));

		/// <summary>
		/// Both bool properties start as false, the default for bool.
		/// </summary>
		public static readonly BindableProperty IsFreeParkingProperty =
			BindableProperty.Create(nameof(IsFreeParking), typeof(bool), typeof(ChargingStationPreviewItem));

		public static readonly BindableProperty IsRenewableEnergyProperty =
			BindableProperty.Create(nameof(IsRenewableEnergy), typeof(bool), typeof(ChargingStationPreviewItem));

		public static readonly BindableProperty OnTapCommandProperty =
			BindableProperty.Create(nameof(OnTapCommand), typeof(ICommand), typeof(ChargingStationPreviewItem));

		public ChargingStationPreviewItem()
		{
			// Must run first: it creates the named child elements that the next two lines and
			// OnPropertyChanged write to.
			InitializeComponent();
			// Both icons get their false state here because the flags start false, and assigning
			// false again counts as no change, so OnPropertyChanged would not set these icons
			// until a flag became true.
			_renewableEnergyIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(false);
			_freeParkingIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(false);
		}

		public string Address
		{
			get => (string)GetValue(AddressProperty);
			set
			{
				// Ordinal comparison, so two nulls count as equal and any difference in case
				// counts as a change.
				if (string.Equals(Address, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(AddressProperty, value);
				OnPropertyChanged();
			}
		}

		public object CommandParameter
		{
			get => GetValue(CommandParameterProperty);
			set
			{
				// object.Equals uses the value's own equality, so an equal but distinct parameter
				// is not stored.
				if (object.Equals(CommandParameter, value))
				{
					return;
				}

				SetValue(CommandParameterProperty, value);
				OnPropertyChanged();
			}
		}

		public string CompanyName
		{
			get => (string)GetValue(CompanyNameProperty);
			set
			{
				if (string.Equals(CompanyName, value, StringComparison.Ordinal))
				{
					return;
				}

				SetValue(CompanyNameProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsFreeParking
		{
			get => (bool)GetValue(IsFreeParkingProperty);
			set
			{
				if (IsFreeParking == value)
				{
					return;
				}

				SetValue(IsFreeParkingProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsRenewableEnergy
		{
			get => (bool)GetValue(IsRenewableEnergyProperty);
			set
			{
				if (IsRenewableEnergy == value)
				{
					return;
				}

				SetValue(IsRenewableEnergyProperty, value);
				OnPropertyChanged();
			}
		}

		public ICommand OnTapCommand
		{
			get => (ICommand)GetValue(OnTapCommandProperty);
			set
			{
				if (object.Equals(OnTapCommand, value))
				{
					return;
				}

				SetValue(OnTapCommandProperty, value);
				OnPropertyChanged();
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			// CommandParameter and OnTapCommand have no case: they are read only when the card is
			// tapped, so nothing on screen depends on them.
			switch (propertyName)
			{
				case nameof(CompanyName):
					_companyName.Text = CompanyName;
					SetAccessibilityText();
					break;
				case nameof(Address):
					_address.Text = Address;
					SetAccessibilityText();
					break;
				case nameof(IsFreeParking):
					_freeParkingIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(IsFreeParking);
					SetAccessibilityText();
					break;
				case nameof(IsRenewableEnergy):
					_renewableEnergyIcon.IconSource = ChargerIconHelper.GetAvailabilityIcon(IsRenewableEnergy);
					SetAccessibilityText();
					break;
			}
		}

		/// <summary>
		/// With no command set, a tap does nothing; CanExecute is not checked before Execute.
		/// </summary>
		private void OpenDetails_Tapped(object sender, EventArgs e) => OnTapCommand?.Execute(CommandParameter);

		/// <summary>
		/// The labels and Yes/No words are looked up through TranslationHelper only when this runs,
		/// that is, after one of the four shown values changes.
		/// </summary>
		private void SetAccessibilityText()
		{
			// The summary is rebuilt in full on every change so it never mixes old and new values.
			// It reads company, address, then the renewable energy and free parking answers as the
			// translated Yes or No. A null name or address leaves an empty segment before bridator ".
			// ".
			AutomationProperties.SetName(this,
										 $"{CompanyName}. " +
										 $"{Address}. " +
										 $"{TranslationHelper.GetResource(TranslationKeys.RenewableEnergy)}, {(IsRenewableEnergy ? TranslationHelper.GetResource(TranslationKeys.Yes) : TranslationHelper.GetResource(TranslationKeys.No))}). " +
										 $"{TranslationHelper.GetResource(TranslationKeys.FreeParking)}, {(IsFreeParking ? TranslationHelper.GetResource(TranslationKeys.Yes) : TranslationHelper.GetResource(TranslationKeys.No))})");
		}
	}
}
