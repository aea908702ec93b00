/*
 * Builds a sales-location details page entirely in code. The page is a scrolling vertical stack
 * holding a header photo, a title, the address, a navigation button, opening hours, phone and fax,
 * product sections and a fixed map preview. Data comes from bindings against the page's binding
 * context, using paths such as SelectedSalesLocation.Street or OpeningHoursText. Captions come
 * from translation bindings made by CreateTranslation. Small static factories build the repeated
 * pieces (captions, spans, separators and product sections).
 */
using FFImageLoading.Forms;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Helpers;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.CommunityToolkit.Effects.Semantic;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SalesLocationsModule.Views {

	/// <summary>
	/// Page that displays the details of a sales location.
	/// </summary>
	public partial class SalesLocationDetailsPage : global::BRIDATOR.FENREVO.Unterwegs.Common.Views.BaseDetailsPage {

		private Label _addressLabel;
		private Label _fax;

		/// <summary>
		/// Builds the page's tree.
		/// </summary>
		public SalesLocationDetailsPage() {
			InitializeComponent();
		}

		/// <summary>
		/// Handed to the map preview as its tile URL template; its bbox ends in two format
		/// placeholders.
		/// </summary>
		private const string TileUrlTemplate =
			"https://maps.example/wmts/geoserver/maps/wms?service=WMS&request=GetMap&layers=maps:grp_los&styles=&format=image%2fpng&transparent=true&version=1.3.0&width=256&height=256&crs=EPSG%3A3857&bbox={0},{1}";

		/// <summary>
		/// Named elements are registered in the page's name scope so FindByName and code-behind
		/// lookups resolve them, and StyleId gets the same name only when none was set. The address
		/// label must exist before bridator tap binding, which reads bridator FormattedText as the clipboard
		/// parameter.
		/// </summary>
		private void InitializeComponent() {
			var formattedTextToStringConverter = new FormattedTextToStringConverter();
			var addressLabel = new Label();
			var faxLabel = new Label();

			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("_addressLabel", addressLabel);
			if (addressLabel.StyleId == null) {
				addressLabel.StyleId = "_addressLabel";
			}
			nameScope.RegisterName("_fax", faxLabel);
			if (faxLabel.StyleId == null) {
				faxLabel.StyleId = "_fax";
			}
			_addressLabel = addressLabel;
			_fax = faxLabel;

			Resources = new ResourceDictionary();
			Resources.Add("FormattedTextToStringConverter", formattedTextToStringConverter);
			SetBinding(Page.TitleProperty, CreateTranslation("SalesLocation"));

			var content = new StackLayout {
				Padding = new Thickness(16),
				Orientation = StackOrientation.Vertical,
				Spacing = 16
			};
			AutomationProperties.SetIsInAccessibleTree(content, false);
			content.SetDynamicResource(VisualElement.StyleProperty, "StackLayout6_1");

			// Header photo with overlay label
			var headerImage = new CustomImage {
				Aspect = Aspect.AspectFill,
				HeightRequest = 180,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				WidthRequest = 420
			};
			Grid.SetRow(headerImage, 0);
			headerImage.SetBinding(CachedImage.SourceProperty, "SelectedSalesLocation.PhotoUrl");

			var headerOverlayLabel = new Label {
				Margin = new Thickness(5),
				Padding = new Thickness(2),
				BackgroundColor = (Color)Application.Current.Resources["TELRARAGrey70"],
				HorizontalOptions = LayoutOptions.End,
				IsVisible = false,
				VerticalOptions = LayoutOptions.End
			};
			Grid.SetRow(headerOverlayLabel, 0);
			headerOverlayLabel.SetDynamicResource(VisualElement.StyleProperty, "Label8");

			var headerGrid = new Grid { Padding = new Thickness(-16, -16, -16, 0) };
			headerGrid.SetDynamicResource(VisualElement.StyleProperty, "Grid2_1");
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			headerGrid.Children.Add(headerImage);
			headerGrid.Children.Add(headerOverlayLabel);
			content.Children.Add(headerGrid);

			// Title row
			var titleIcon = new CustomImage {
				HeightRequest = 32,
				WidthRequest = 32
			};
			AutomationProperties.SetIsInAccessibleTree(titleIcon, false);
			titleIcon.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.MenuSalesLocation.svg");

			var titleLabel = new Label {
				Margin = new Thickness(5, 0),
				FontFamily = "Open Sans Bold",
				FontSize = 18,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			AutomationProperties.SetIsInAccessibleTree(titleLabel, true);
			titleLabel.SetDynamicResource(VisualElement.StyleProperty, "Label6_1");
			titleLabel.SetBinding(Label.TextProperty, "SelectedSalesLocation.PosName");

			var titleRow = new StackLayout { Orientation = StackOrientation.Horizontal };
			AutomationProperties.SetIsInAccessibleTree(titleRow, false);
			titleRow.Children.Add(titleIcon);
			titleRow.Children.Add(titleLabel);
			content.Children.Add(titleRow);

			content.Children.Add(new Line { HeightRequest = 1 });

			// Address, tap copies it to the clipboard
			AutomationProperties.SetIsInAccessibleTree(addressLabel, true);
			addressLabel.SetDynamicResource(VisualElement.StyleProperty, "Label3_2");
			var addressText = new FormattedString();
			addressText.Spans.Add(CreateBoundSpan("SelectedSalesLocation.Street"));
			addressText.Spans.Add(new Span { Text = ", " });
			addressText.Spans.Add(CreateBoundSpan("SelectedSalesLocation.Zip"));
			addressText.Spans.Add(new Span { Text = " " });
			addressText.Spans.Add(CreateBoundSpan("SelectedSalesLocation.City"));
			addressLabel.FormattedText = addressText;

			var addressTap = new TapGestureRecognizer();
			addressTap.SetBinding(TapGestureRecognizer.CommandProperty, "CopyToClipboardCommand");
			addressTap.SetBinding(TapGestureRecognizer.CommandParameterProperty,
				new Binding("FormattedText", converter: formattedTextToStringConverter, source: addressLabel));
			addressLabel.GestureRecognizers.Add(addressTap);
			content.Children.Add(addressLabel);

			// Navigation
			var navigationButton = new FramedFilledCustomButton();
			navigationButton.SetBinding(FramedFilledCustomButton.CommandProperty, "NavigationCommand");
			navigationButton.SetValue(FramedFilledCustomButton.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Route.svg");
			navigationButton.SetBinding(FramedFilledCustomButton.TextProperty, CreateTranslation("StartNavigation"));
			content.Children.Add(navigationButton);

			content.Children.Add(new Line { HeightRequest = 1 });

			var detailsLabel = new Label { HorizontalOptions = LayoutOptions.Start };
			AutomationProperties.SetIsInAccessibleTree(detailsLabel, true);
			detailsLabel.SetDynamicResource(VisualElement.StyleProperty, "Label6_1");
			detailsLabel.SetBinding(Label.TextProperty, CreateTranslation("DetailsOfSalesLocation"));
			content.Children.Add(detailsLabel);

			// Opening hours
			var openingHoursIcon = new CustomImage {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			openingHoursIcon.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Time.svg");
			openingHoursIcon.SetDynamicResource(VisualElement.StyleProperty, "CustomImage7_2");

			var openingHoursCaption = CreateCaptionLabel("OpeningHours");

			var openingHoursHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
			openingHoursHeader.Children.Add(openingHoursIcon);
			openingHoursHeader.Children.Add(openingHoursCaption);

			var openingHoursLabel = new Label();
			openingHoursLabel.SetDynamicResource(VisualElement.StyleProperty, "Label23");
			openingHoursLabel.SetBinding(Label.TextProperty, "OpeningHoursText");

			var openingHoursSection = new StackLayout();
			openingHoursSection.Children.Add(openingHoursHeader);
			openingHoursSection.Children.Add(openingHoursLabel);
			openingHoursSection.Children.Add(CreateSectionSeparator());
			content.Children.Add(openingHoursSection);

			// Telephone and fax
			var phoneIcon = new CustomImage {
				HeightRequest = 20,
				WidthRequest = 20
			};
			phoneIcon.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Telefon.svg");
			phoneIcon.SetDynamicResource(VisualElement.StyleProperty, "CustomImage7_2");

			var phoneCaption = CreateCaptionLabel("TelephoneFax");

			var phoneHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
			phoneHeader.Children.Add(phoneIcon);
			phoneHeader.Children.Add(phoneCaption);

			var phoneLabel = new Label();
			phoneLabel.SetDynamicResource(VisualElement.StyleProperty, "Label23");
			var phoneText = new FormattedString();
			phoneText.Spans.Add(CreateTranslatedSpan("TelephoneShort"));
			phoneText.Spans.Add(new Span { Text = ": " });
			phoneText.Spans.Add(CreateBoundSpan("PhoneNumberText"));
			phoneLabel.FormattedText = phoneText;

			var phoneTap = new TapGestureRecognizer();
			phoneTap.SetBinding(TapGestureRecognizer.CommandProperty, "PhoneTappedCommand");
			phoneLabel.GestureRecognizers.Add(phoneTap);

			faxLabel.SetDynamicResource(VisualElement.StyleProperty, "Label23");
			var faxText = new FormattedString();
			faxText.Spans.Add(CreateTranslatedSpan("FaxShort"));
			faxText.Spans.Add(new Span { Text = ": " });
			faxText.Spans.Add(CreateBoundSpan("FaxNumberText"));
			faxLabel.FormattedText = faxText;

			var contactInner = new StackLayout();
			contactInner.Children.Add(phoneHeader);
			contactInner.Children.Add(phoneLabel);
			contactInner.Children.Add(faxLabel);
			contactInner.Children.Add(CreateSectionSeparator());

			var contactSection = new StackLayout();
			contactSection.Children.Add(contactInner);
			content.Children.Add(contactSection);

			// Products sold
			content.Children.Add(CreateProductSection(
				"SelectedSalesLocation.HasVignette",
				"BRIDATOR.FENREVO.Unterwegs.Common.Resources.VignetteSticker.svg",
				true,
				"RegularVignette"));
			content.Children.Add(CreateProductSection(
				"SelectedSalesLocation.HasDivi",
				"BRIDATOR.FENREVO.Unterwegs.Common.Resources.VignetteDigital.svg",
				true,
				"Divi"));
			content.Children.Add(CreateProductSection(
				"SelectedSalesLocation.HasGo",
				"BRIDATOR.FENREVO.Unterwegs.Common.Resources.GO-MautColored.svg",
				false,
				"GoMaut"));

			// Map preview
			var map = new BaseMapView {
				HeightRequest = 170,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			map.SetValue(SemanticEffect.SemanticInclusionProperty, SemanticInclusion.ExcludeWithChildren);
			map.SetValue(BaseMapView.TelraraTileUrlTemplateProperty, TileUrlTemplate);
			AutomationProperties.SetIsInAccessibleTree(map, false);
			map.SetValue(BaseMapView.HasScrollEnabledProperty, false);
			map.SetValue(BaseMapView.HasZoomButtonsProperty, false);
			map.SetValue(BaseMapView.HasZoomEnabledProperty, false);
			map.SetValue(BaseMapView.IsCurrentLocationShownProperty, false);
			map.SetValue(BaseMapView.MapDiameterProperty, 2f);
			map.SetBinding(BaseMapView.PinsSourceProperty, "CustomPins");
			content.Children.Add(map);

			var mapButton = new FramedTransparentCustomButton();
			mapButton.SetBinding(FramedTransparentCustomButton.CommandProperty, "NavigateToMapCommand");
			mapButton.SetBinding(VisualElement.IsVisibleProperty, "IsMapButtonVisible");
			mapButton.SetValue(FramedTransparentCustomButton.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.MapGrey.svg");
			mapButton.SetDynamicResource(VisualElement.StyleProperty, "FramedTransparentCustomButton2");
			mapButton.SetBinding(FramedTransparentCustomButton.TextProperty, CreateTranslation("ViewOnMap"));
			content.Children.Add(mapButton);

			var scrollView = new ScrollView { Content = content };
			AutomationProperties.SetIsInAccessibleTree(scrollView, false);
			Content = scrollView;
		}

		/// <summary>
		/// The section's visibility is bound to visibilityPath, so the icon row and its separator
		/// hide together when the flag is false. With styledIcon false the icon keeps its own
		/// colours, as the GO-Maut entry passes.
		/// </summary>
		private static StackLayout CreateProductSection(string visibilityPath, string iconSource, bool styledIcon, string captionKey) {
			var icon = new CustomImage {
				HeightRequest = 20,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			icon.SetValue(CustomImage.IconSourceProperty, iconSource);
			if (styledIcon) {
				icon.SetDynamicResource(VisualElement.StyleProperty, "CustomImage7_2");
			}

			var row = new StackLayout { Orientation = StackOrientation.Horizontal };
			row.Children.Add(icon);
			row.Children.Add(CreateCaptionLabel(captionKey));

			var section = new StackLayout();
			section.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			section.Children.Add(row);
			section.Children.Add(CreateSectionSeparator());
			return section;
		}

		private static Label CreateCaptionLabel(string key) {
			var label = new Label { VerticalOptions = LayoutOptions.StartAndExpand };
			label.SetDynamicResource(VisualElement.StyleProperty, "Label6_2");
			label.SetBinding(Label.TextProperty, CreateTranslation(key));
			return label;
		}

		/// <summary>
		/// The 12-unit top margin spaces the one-unit line below each section's content.
		/// </summary>
		private static Line CreateSectionSeparator() {
			return new Line {
				Margin = new Thickness(0, 12, 0, 0),
				HeightRequest = 1
			};
		}

		/// <summary>
		/// Binding the span instead of copying text lets the address or number follow later changes
		/// to the binding context.
		/// </summary>
		private static Span CreateBoundSpan(string path) {
			var span = new Span();
			span.SetBinding(Span.TextProperty, path);
			return span;
		}

		private static Span CreateTranslatedSpan(string key) {
			var span = new Span();
			span.SetBinding(Span.TextProperty, CreateTranslation(key));
			return span;
		}

		/// <summary>
		/// Runs TranslateExtension outside XAML by calling ProvideValue with a null service
		/// provider. Each call returns a new binding for the given key.
		/// </summary>
		private static BindingBase CreateTranslation(string key) {
			var extension = new TranslateExtension { Text = key };
			return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
		}
	}
}
