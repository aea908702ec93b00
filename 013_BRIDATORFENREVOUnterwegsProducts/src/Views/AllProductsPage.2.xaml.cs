using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using BRIDATOR.FENREVO.Unterwegs.Common.Views;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.ProductsModule.Views
{
    public partial class AllProductsPage : BaseContentPage
    {
        private AllProductsPage _allProductsPage;
        private StackLayout _buttonContainer;

        /// <summary>
        /// Resources is assigned before any ThemeColorBinding call, so color lookups see this
        /// dictionary and then fall back to the application's. The lists stay hidden while the
        /// error card shows, even if their sections are visible.
        /// </summary>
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

        /// <summary>
        /// Looks in the page's own dictionary first, then the application's. Returns null when
        /// neither holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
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
    }
}
