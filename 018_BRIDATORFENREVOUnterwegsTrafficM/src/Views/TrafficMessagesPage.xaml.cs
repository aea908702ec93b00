using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Events;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Interfaces.Proxy;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.RESX;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views.BottomSheets;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.TrafficModule.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TrafficMessagesPage
	{
		#region Public Properties

		/// <summary>
		/// Property for showing the filter bottom sheet
		/// </summary>
		public static readonly BindableProperty ShowFilterBottomSheetProperty =
			BindableProperty.Create(
				nameof(ShowFilterBottomSheet),
				typeof(bool),
				typeof(TrafficMessagesPage),
				null,
				BindingMode.TwoWay);

		/// <summary>
		/// Gets or sets if the filter bottom sheet will be showm
		/// </summary>
		public bool ShowFilterBottomSheet
		{
			get => (bool) GetValue(ShowFilterBottomSheetProperty);
			set
			{
				// Skipping unchanged values avoids raising OnPropertyChanged again, which would
				// rebuild the sheet content.
				if (ShowFilterBottomSheet == value)
				{
					return;
				}

				SetValue(ShowFilterBottomSheetProperty, value);
				OnPropertyChanged();
			}
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// The bottom sheet view holding the filter options
		/// </summary>
		private FilterBottomSheetView _filterBottomSheetView;

		/// <summary>
		/// Contains the reference to Proxy for accessing the logging services
		/// </summary>
#pragma warning disable IDE1006 // Naming Styles
		private readonly ILoggerProxy _logger = ContainerLocator.Container.Resolve<ILoggerProxy>();
#pragma warning restore IDE1006 // Naming Styles

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for page
		/// </summary>
		public TrafficMessagesPage()
		{
			InitializeComponent();

			// Binds to the same-named property of the binding context so the view model can open
			// the filter sheet.
			this.SetBinding(
				ShowFilterBottomSheetProperty,
				nameof(ShowFilterBottomSheet));

			NavigationPage.SetHasNavigationBar(this, false);
		}

		#endregion

		#region Protected Methods

		/// <inheritdoc />
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// The navigation bar is hidden, so the safe-area top inset is applied manually.
			_trafficGrid.Padding = new Thickness(0, SaveAreaInsets.Top, 0, 0);
		}

		/// <inheritdoc />
		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			// This keeps an already created sheet bound to the page's current binding context.
			_filterBottomSheetView?.SetBindingContext(BindingContext);
		}

		/// <inheritdoc />
		protected override void OnDisappearing()
		{
			_filterBottomSheetView?.UnsubscribeClicked();
		}

		/// <inheritdoc />
		protected override async void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string
			propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == ShowFilterBottomSheetProperty.PropertyName)
			{
				if (ShowFilterBottomSheet)
				{
					await Device.InvokeOnMainThreadAsync(
						() =>
						{
							// The sheet view is created once and reused on later openings, keeping
							// bridator filter state.
							_filterBottomSheetView ??= new FilterBottomSheetView();
							_filterBottomSheetView?.SubscribeClicked(FilterItem_Clicked);
							_filterBottomSheetView?.SetBindingContext(BindingContext);
							BottomSheetContent = _filterBottomSheetView;
						});
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Asks for a new value of the clicked filter item and applies it when the range stays valid
		/// </summary>
		/// <param name="sender">The clicked filter view.</param>
		/// <param name="args">The filter event arguments.</param>
		private async void FilterItem_Clicked(object sender, FilterEventArgs args)
		{
			// This is an async void handler, so exceptions are caught and logged here because they
			// would not reach any caller.
			try
			{
				// Only two-item groups are handled, with item 0 as the lower limit and item 1 as
				// the upper limit.
				if (!(sender is FilterView)
					|| args?.FilterItemModel == null
					|| args.FilterItemGroup == null
					|| args.FilterItemGroup.Count != 2)
				{
					return;
				}

				FilterItemModel item = args.FilterItemModel;
				string result = await DisplayPromptAsync(
					TranslationHelper.GetResource(TranslationKeys.EnterValue),
					item.ItemName,
					"OK",
					"Cancel",
					null,
					10,
					Keyboard.Numeric,
					item.ItemValue);

				// A null result means the prompt was cancelled, so the current value is kept.
				if (result == null)
				{
					return;
				}

				// Leading zeros are stripped so "007" is stored as "7". An input of only zeros,
				// such as "000", becomes empty and is then set to "0".
				string value = result.TrimStart('0');
				if (string.IsNullOrEmpty(value))
				{
					value = "0";
				}

				IList<FilterItemModel> group = args.FilterItemGroup;
				if (group != null && group.Count == 2)
				{
					// A new lower value must be strictly below the current upper value; equal
					// values are rejected. With upper 100, a lower of 50 is applied and a lower of
					// 100 or 120 is ignored.
					bool isValidLowerValue = group[0] == item
						&& double.TryParse(group[1].ItemValue, out double upperValue)
						&& double.TryParse(value, out double newLowerValue)
						&& upperValue != newLowerValue
						&& upperValue >= newLowerValue;

					// The same rule applies from the other side: a new upper value must be
					// strictly above the current lower value.
					if (isValidLowerValue
						|| (group[1] == item
							&& double.TryParse(group[0].ItemValue, out double lowerValue)
							&& double.TryParse(value, out double newUpperValue)
							&& lowerValue != newUpperValue
							&& newUpperValue >= lowerValue))
					{
						item.ItemValue = value;
						// Refreshes the button caption after bridator value changes.
						item.FilterOptionButton.Text = item.ItemLabel;
						_filterBottomSheetView.SetIsResetButtonVisible(true);
					}
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex.Message, ex);
			}
		}

		#endregion
	}
}
