/*
 * A collapsible-menu header view: tapping its status row flips IsOpened, and the OnPropertyChanged
 * override keeps the label, the plus and close icons, and the screen-reader name and hint in step
 * with IsOpened and Name. Both property setters return early on an unchanged value.
 */
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using Prism.Commands;
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuListHeader : ContentView
	{
		/// <summary>
		/// Defaults to two-way binding so a toggle made by tapping flows back to the bound source.
		/// </summary>
		public static readonly BindableProperty IsOpenedProperty = BindableProperty.Create(
			nameof(IsOpened),
			typeof(bool),
			typeof(MenuListHeader),
			defaultBindingMode: BindingMode.TwoWay,
			propertyChanged: null);

		public static readonly BindableProperty NameProperty = BindableProperty.Create(
			nameof(Name),
			typeof(string),
			typeof(MenuListHeader),
			propertyChanged: null);

		public MenuListHeader()
		{
			InitializeComponent();
			// The tap goes through the IsOpened setter, so the icon and accessibility refresh in
			// OnPropertyChanged follows each toggle.
			StatusStackLayout.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new DelegateCommand(
					() =>
					{
						IsOpened = !IsOpened;
					}),
			});
			// Gives the row its initial accessible name and collapsed-or-expanded hint before any
			// property changes.
			SetAccessibilityText();
		}

		public bool IsOpened
		{
			get => (bool)GetValue(IsOpenedProperty);

			set
			{
				if (IsOpened == value)
					return;

				SetValue(IsOpenedProperty, value);

				OnPropertyChanged();
			}
		}

		public string Name
		{
			get => (string)GetValue(NameProperty);

			set
			{
				if (string.Equals(Name, value, StringComparison.Ordinal))
					return;

				SetValue(NameProperty, value);

				OnPropertyChanged();
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == NameProperty.PropertyName)
			{
				// The label is updated before SetAccessibilityText runs, because that method reads
				// the accessible name from StatusLabel.Text rather than from Name.
				StatusLabel.Text = Name;
				SetAccessibilityText();
				return;
			}

			if (propertyName == IsOpenedProperty.PropertyName)
			{
				// Exactly one icon is visible: plus while collapsed, close while opened.
				StatusIconPlus.IsVisible = !IsOpened;
				StatusIconClose.IsVisible = IsOpened;
				SetAccessibilityText();
				return;
			}
		}

		private void SetAccessibilityText()
		{
			var text = StatusLabel.Text;
		    AutomationProperties.SetName(StatusStackLayout, text);
			
			var stringBuilder = new StringBuilder();
			// The hint is the button word, a comma, then the collapse hint when open or the expand
			// hint when closed.
			stringBuilder.Append(TranslationHelper.GetResource(TranslationKeys.AccessibilityButton));
			stringBuilder.Append(", ");
			stringBuilder.Append(
				IsOpened ? TranslationHelper.GetResource(TranslationKeys.AccessibilityDoubleClickToCollapse) : TranslationHelper.GetResource(TranslationKeys.AccessibilityDoubleClickToExpand));
			
			AutomationProperties.SetHelpText(StatusStackLayout, stringBuilder.ToString());
		}
	}
}
