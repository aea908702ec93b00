/*
 * Builds the product overview page in code: a scrolling column holds a loading card, an error card
 * with a retry button, and two product lists (expiring and remaining) that share one card
 * template, with a buy button pinned below. Each element binds to view-model properties, and the
 * error flag is inverted to hide the lists. A bindable flag mirrors the view model's bottom-sheet
 * state, and each time it turns true a fresh details view is placed in the bottom sheet.
 */
using System.Runtime.CompilerServices;
using BRIDATOR.FENREVO.Unterwegs.Common.Constants;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Prism.Common;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllProductsPage : BaseContentPage
    {
        /// <summary>
        /// Defaults to false and is bound one-to-one to the view model property of the same name.
        /// </summary>
        public static readonly BindableProperty ShowProductDetailsBottomSheetProperty = BindableProperty.Create(
            nameof(ShowProductDetailsBottomSheet),
            typeof(bool),
            typeof(AllProductsPage),
            false);

        public bool ShowProductDetailsBottomSheet
        {
            get => (bool)GetValue(ShowProductDetailsBottomSheetProperty);
            set
            {
                // Equal values return early, so assigning the current value raises no change
                // notification.
                if (ShowProductDetailsBottomSheet == value)
                {
                    return;
                }

                SetValue(ShowProductDetailsBottomSheetProperty, value);
                OnPropertyChanged();
            }
        }

        public AllProductsPage()
        {
            InitializeComponent();

            this.SetBinding(ShowProductDetailsBottomSheetProperty, "ShowProductDetailsBottomSheet");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Keeps the buy button above the bottom inset by padding its container by that inset's
            // height.
            _buttonContainer.Padding = new Thickness(0, 0, 0, SaveAreaInsets.Bottom);
        }

        protected override void OnPropertyChanged([CallerMemberName]string propertyName =null)
        {
            base.OnPropertyChanged(propertyName);

            // Only a change to true builds new content; switching to false leaves the existing
            // view, which hides itself through its own visibility binding.
            if(propertyName == ShowProductDetailsBottomSheetProperty.PropertyName && ShowProductDetailsBottomSheet)
            {
                BottomSheetContent = CreateNewProductView();
            }
        }

        private ProductDetailsView CreateNewProductView()
        {
            // The bindings use the current BindingContext as an explicit source, so the view stays
            // tied to that object even if the page's context changes later.
            var view = new ProductDetailsView { BindingContext = BindingContext };
            view.SetBinding(ProductDetailsView.DetailsProperty, new Binding("SelectedProductDetails", source: BindingContext));
            view.SetBinding(IsVisibleProperty, new Binding("ShowProductDetailsBottomSheet", source: BindingContext));
            return view;
        }

        private AllProductsPage _allProductsPage;
        private StackLayout _buttonContainer;

        private void InitializeComponent()
        {
            var boolInverter = new InverseBoolConverter();
            var productTemplate = new DataTemplate(LoadProductDataTemplate);
            Resources = new ResourceDictionary
            {
                { "BoolInverter", boolInverter },
                { "ProductTemplate", productTemplate }
            };

            this.SetBinding(ShowProductDetailsBottomSheetProperty, "ShowProductDetailsBottomSheet");
            SetBinding(Page.TitleProperty, TranslateBinding("AllProductsTitle"));
            SetBinding(VisualElement.BackgroundColorProperty, ThemeColorBinding("BackgroundsBG"));

            // Loading state
            var loadingCard = new DataLoadingCard();
            loadingCard.SetBinding(VisualElement.IsVisibleProperty, "ProductsLoading");
            loadingCard.SetBinding(DataLoadingCard.LoadingTextProperty, TranslateBinding("LoadingText"));

            // Error state with retry
            var errorLabel = new Label();
            errorLabel.SetBinding(Label.TextProperty, TranslateBinding("ProductsLoadingErrorText"));
            errorLabel.SetDynamicResource(VisualElement.StyleProperty, "TELRARABodyLRegular");
            errorLabel.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesMediumContrast"));

            var retryButton = new TelraraButton
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            retryButton.SetValue(TelraraButton.DisableHorizontalPaddingProperty, true);
            retryButton.SetDynamicResource(VisualElement.StyleProperty, "TelraraButtonAAOrangeText");
            retryButton.SetValue(TelraraButton.LeadingIconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Loading.svg");
            retryButton.SetBinding(TelraraButton.TextProperty, TranslateBinding("LoadingButtonText"));
            retryButton.SetBinding(TelraraButton.CommandProperty, "UpdateProductsCommand");

            var errorContent = new StackLayout { Spacing = 8 };
            errorContent.Children.Add(errorLabel);
            errorContent.Children.Add(retryButton);

            var errorCard = new MessageCard();
            errorCard.SetBinding(VisualElement.IsVisibleProperty, "IsErrorCardVisible");
            errorCard.SetDynamicResource(VisualElement.StyleProperty, "MessageCardWarning");
            errorCard.SetValue(MessageCard.CardContentProperty, errorContent);

            // Expiring products
            var expiringTitle = new Label { Margin = new Thickness(0, 16) };
            expiringTitle.SetBinding(Label.TextProperty, TranslateBinding("ExpiringProductsTitle"));
            expiringTitle.SetDynamicResource(VisualElement.StyleProperty, "TELRARAHeadingXLExtrabold");
            expiringTitle.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesHighContrast"));

            var expiringList = new StackLayout { Spacing = 16 };
            expiringList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsErrorCardVisible", converter: boolInverter));
            BindableLayout.SetItemTemplate(expiringList, productTemplate);
            expiringList.SetBinding(BindableLayout.ItemsSourceProperty, "ExpiringProducts");

            var expiringSection = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 32),
                Spacing = 0
            };
            expiringSection.SetBinding(VisualElement.IsVisibleProperty, "IsExpiringProductsVisible");
            expiringSection.Children.Add(expiringTitle);
            expiringSection.Children.Add(expiringList);

            // Remaining products
            var restTitle = new Label { Margin = new Thickness(0, 16) };
            restTitle.SetBinding(Label.TextProperty, TranslateBinding("NotExpiringProductsTitle"));
            restTitle.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsErrorCardVisible", converter: boolInverter));
            restTitle.SetDynamicResource(VisualElement.StyleProperty, "TELRARAHeadingXLExtrabold");
            restTitle.SetBinding(Label.TextColorProperty, ThemeColorBinding("SurfacesOnSurfacesHighContrast"));

            var restList = new StackLayout { Spacing = 16 };
            restList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsErrorCardVisible", converter: boolInverter));
            BindableLayout.SetItemTemplate(restList, productTemplate);
            restList.SetBinding(BindableLayout.ItemsSourceProperty, "RestProducts");

            var restSection = new StackLayout { Spacing = 0 };
            restSection.SetBinding(VisualElement.IsVisibleProperty, "IsNotExpiringProductsVisible");
            restSection.Children.Add(restTitle);
            restSection.Children.Add(restList);

            var productsContent = new StackLayout();
            productsContent.Children.Add(loadingCard);
            productsContent.Children.Add(errorCard);
            productsContent.Children.Add(expiringSection);
            productsContent.Children.Add(restSection);

            var scrollView = new ScrollView
            {
                Padding = new Thickness(16, 24),
                Content = productsContent
            };
            Grid.SetRow(scrollView, 0);

            // Buy button
            var buyButton = new TelraraButton
            {
                Margin = new Thickness(16),
                VerticalOptions = LayoutOptions.Start
            };
            buyButton.SetBinding(TelraraButton.CommandProperty, "OpenDiviShopCommand");
            buyButton.SetDynamicResource(VisualElement.StyleProperty, "TelraraButtonOrangePrimary");
            buyButton.SetBinding(TelraraButton.TextProperty, TranslateBinding("BuyProductText"));

            var buttonContainer = new StackLayout { StyleId = "_buttonContainer" };
            Grid.SetRow(buttonContainer, 1);
            buttonContainer.SetBinding(VisualElement.BackgroundColorProperty, ThemeColorBinding("SurfacesSurface"));
            buttonContainer.Children.Add(buyButton);

            var grid = new Grid
            {
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            grid.Children.Add(scrollView);
            grid.Children.Add(buttonContainer);

            if (StyleId == null)
            {
                StyleId = "_allProductsPage";
            }
            _allProductsPage = this;
            _buttonContainer = buttonContainer;

            Content = grid;
        }

        /// <summary>
        /// ProvideValue is called with no service provider, so the extension must build its binding
        /// from Text alone.
        /// </summary>
        private static BindingBase TranslateBinding(string key)
        {
            var extension = new TranslateExtension { Text = key };
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private BindingBase ThemeColorBinding(string colorKey)
        {
            var extension = new ThemeColorBindingExtension
            {
                ThemeColor = (ThemeColor)FindStaticResource(colorKey)
            };
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private object FindStaticResource(string key)
        {
            // The page dictionary only holds the converter and template, so color keys resolve
            // from application resources; a missing key yields null.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

		private object LoadProductDataTemplate ()
		{
			var productInfoCard = new ProductInfoCard ();

			// The path starts at the page so every card invokes the page view model's command,
			// while "." passes the list item itself as the parameter.
			productInfoCard.SetBinding (ProductInfoCard.CommandProperty, new Binding ("BindingContext.ShowDetailsCommand", source: this));
			productInfoCard.SetBinding (ProductInfoCard.CommandParameterProperty, new Binding ("."));
			productInfoCard.SetBinding (ProductInfoCard.TollProductTitleProperty, new Binding ("ProductName"));
			productInfoCard.SetBinding (ProductInfoCard.TollProductInfoProperty, new Binding ("ProductInfo"));
			productInfoCard.SetBinding (ProductInfoCard.TollIconSourceProperty, new Binding ("IconSource"));
			productInfoCard.SetBinding (ProductInfoCard.LicensePlateNumberProperty, new Binding ("LicensePlateNumber"));
			productInfoCard.SetBinding (ProductInfoCard.DatePeriodTextProperty, new Binding ("ValidityText"));
			productInfoCard.SetBinding (ProductInfoCard.StatusTextProperty, new Binding ("StatusText"));

			return productInfoCard;
		}
    }
}
