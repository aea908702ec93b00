/*
 * Builds in code a page where the user orders homepage blocks and shows or hides them, using two
 * bindable stacks bound to the view model's ItemsShown and ItemsHidden. InitializeComponent builds
 * the fixed layout, registers both stacks by name, stores them in fields and gives each stack a
 * template whose loader calls back into the page to build one row per item. Each row binds its
 * text and flags to its own item, but every command is read from the BindingContext of one of the
 * two stacks, so taps, drags and drops reach the view model, mostly with the item as parameter.
 * Shown rows are reordered by drag and drop or, when ShowAccessibilityButtons is true, by up and
 * down buttons instead.
 */
using System;
using BRIDATOR.FENREVO.CommonLibraries.Logging;
using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Helpers;
using BRIDATOR.FENREVO.Unterwegs.Common.Models;
using BRIDATOR.FENREVO.Unterwegs.Common.ViewModels;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.Converters;
using BRIDATOR.FENREVO.Unterwegs.SettingsModule.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.SettingsModule.Views {

    /// <summary>
    /// Shows the settings page for the user to be able to reorder the Homepage items
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomepageSettingsPage : BaseSettingsContentPage {

        /// <summary>
        /// Assigned in InitializeComponent before either template is hooked up; CollectionBinding
        /// uses it as binding source so shown-row commands resolve against this stack's
        /// BindingContext instead of the row's item.
        /// </summary>
        private StackLayout CollectionShown;
        /// <summary>
        /// Same role for hidden rows: the show button's command is read from this stack's
        /// BindingContext.
        /// </summary>
        private StackLayout CollectionHidden;

        /// <summary>
        /// Builds scroll view, vertical stack, header and description labels, then a six-row Auto
        /// grid holding header, separator and list for shown blocks (rows 0 to 2) and for hidden
        /// blocks (rows 3 to 5). The two converters are added to Resources here because
        /// FindConverter looks there first when rows are built.
        /// </summary>
        private void InitializeComponent() {
            BindingBase Translate(string key) {
                return ((Xamarin.Forms.Xaml.IMarkupExtension<BindingBase>)new TranslateExtension { Text = key }).ProvideValue(null);
            }

            var mainScroll = new ScrollView();
            var mainLayout = new StackLayout();
            var headerLabel = new Label();
            var descriptionLabel = new Label();
            var grid = new Grid();
            var shownHeaderLabel = new Label();
            var shownSeparator = new BoxView();
            var shownContainer = new StackLayout();
            var collectionShown = new StackLayout();
            var shownItemTemplate = new DataTemplate();
            var hiddenHeaderLabel = new Label();
            var hiddenSeparator = new BoxView();
            var collectionHidden = new StackLayout();
            var hiddenItemTemplate = new DataTemplate();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("CollectionShown", collectionShown);
            if (collectionShown.StyleId == null)
                collectionShown.StyleId = "CollectionShown";
            nameScope.RegisterName("CollectionHidden", collectionHidden);
            if (collectionHidden.StyleId == null)
                collectionHidden.StyleId = "CollectionHidden";
            this.CollectionShown = collectionShown;
            this.CollectionHidden = collectionHidden;

            this.SetBinding(Page.TitleProperty, Translate("PersonalizeHomePage"));
            this.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            this.Resources.Add("BoolInverter", new InverseBoolConverter());
            this.Resources.Add("DragColorConverter", new DragColorConverter());

            mainLayout.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            mainLayout.Spacing = 0d;

            headerLabel.Margin = new Thickness(16d, 16d, 0d, 0d);
            headerLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            headerLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            headerLabel.HorizontalTextAlignment = TextAlignment.Start;
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            headerLabel.SetBinding(Label.TextProperty, Translate("HomePageOrderAndDisplay"));
            headerLabel.VerticalOptions = LayoutOptions.Center;
            mainLayout.Children.Add(headerLabel);

            descriptionLabel.Margin = new Thickness(16d);
            descriptionLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            descriptionLabel.SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("400"));
            descriptionLabel.FontSize = 14d;
            descriptionLabel.HorizontalTextAlignment = TextAlignment.Start;
            descriptionLabel.SetDynamicResource(VisualElement.StyleProperty, "Label6_2");
            descriptionLabel.SetBinding(Label.TextProperty, Translate("HomePageOrderAndDisplayText"));
            descriptionLabel.VerticalOptions = LayoutOptions.Center;
            mainLayout.Children.Add(descriptionLabel);

            grid.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto,Auto,Auto,Auto"));
            grid.VerticalOptions = LayoutOptions.StartAndExpand;

            Grid.SetRow(shownHeaderLabel, 0);
            shownHeaderLabel.Margin = new Thickness(16d, 0d, 0d, 0d);
            shownHeaderLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            shownHeaderLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            shownHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            shownHeaderLabel.SetBinding(Label.TextProperty, Translate("HomePageCurrentlyDisplayed"));
            shownHeaderLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(shownHeaderLabel);

            Grid.SetRow(shownSeparator, 1);
            shownSeparator.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            shownSeparator.SetDynamicResource(VisualElement.StyleProperty, "BoxView1");
            grid.Children.Add(shownSeparator);

            Grid.SetRow(shownContainer, 2);
            shownContainer.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            collectionShown.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            collectionShown.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ItemsShown", BindingMode.OneWay));
            var shownTemplateLoader = new ShownItemTemplateLoader {
                parentValues = new object[] { shownItemTemplate, collectionShown, shownContainer, grid, mainLayout, mainScroll, this },
                root = this
            };
            ((IDataTemplate)shownItemTemplate).LoadTemplate = shownTemplateLoader.LoadDataTemplate;
            collectionShown.SetValue(BindableLayout.ItemTemplateProperty, shownItemTemplate);
            shownContainer.Children.Add(collectionShown);
            grid.Children.Add(shownContainer);

            Grid.SetRow(hiddenHeaderLabel, 3);
            hiddenHeaderLabel.Margin = new Thickness(16d, 0d, 0d, 0d);
            hiddenHeaderLabel.SetBinding(AutomationProperties.HelpTextProperty, Translate("AccessibilityHeader"));
            hiddenHeaderLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            hiddenHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Label12");
            hiddenHeaderLabel.SetBinding(Label.TextProperty, Translate("HomePageHidden"));
            hiddenHeaderLabel.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(hiddenHeaderLabel);

            Grid.SetRow(hiddenSeparator, 4);
            hiddenSeparator.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            hiddenSeparator.SetDynamicResource(VisualElement.StyleProperty, "BoxView1");
            grid.Children.Add(hiddenSeparator);

            Grid.SetRow(collectionHidden, 5);
            collectionHidden.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            collectionHidden.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ItemsHidden", BindingMode.OneWay));
            var hiddenTemplateLoader = new HiddenItemTemplateLoader {
                parentValues = new object[] { hiddenItemTemplate, collectionHidden, grid, mainLayout, mainScroll, this },
                root = this
            };
            ((IDataTemplate)hiddenItemTemplate).LoadTemplate = hiddenTemplateLoader.LoadDataTemplate;
            collectionHidden.SetValue(BindableLayout.ItemTemplateProperty, hiddenItemTemplate);
            grid.Children.Add(collectionHidden);

            mainLayout.Children.Add(grid);
            mainScroll.Content = mainLayout;
            this.SetValue(ContentPage.ContentProperty, mainScroll);
        }

        /// <summary>
        /// Builds the row of a shown block for the template of CollectionShown.
        /// </summary>
        private sealed class ShownItemTemplateLoader {
            internal object[] parentValues;
            /// <summary>
            /// The page whose template method builds each row; set together with the loader in
            /// InitializeComponent.
            /// </summary>
            internal HomepageSettingsPage root;

            /// <summary>
            /// Invoked by the DataTemplate whenever CollectionShown needs a view for an item, so
            /// every item gets its own new tree.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadHomeBlockItemTemplate();
        }

        /// <summary>
        /// Builds the row of a hidden block for the template of CollectionHidden.
        /// </summary>
        private sealed class HiddenItemTemplateLoader {
            internal object[] parentValues;
            internal HomepageSettingsPage root;

            /// <summary>
            /// Invoked for each item of CollectionHidden, building a row without drag, drop or move
            /// controls.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDisabledHomeItemTemplate();
        }

        #region C'TOR

        /// <summary>
        /// If building the layout throws, construction still completes after the error is logged
        /// and the app's main page is replaced by an ErrorPage carrying the exception.
        /// </summary>
        public HomepageSettingsPage()
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception ex)
            {
                LogHelper.Error("#Error \r\n" + ex.Message +
                                "\r\n#StackTrace\r\n" + ex.StackTrace);

                // Relies on Application.Current being set; the whole application switches to the
                // error view, not just this page.
                Application.Current.MainPage = new ErrorPage(ex);
            }
        }
        #endregion

        #region TEMPLATE

        /// <summary>
        /// Item layout: a container with a drop marker above, the row (hide button, title, move
        /// buttons, drag handle), a drop marker below, then a separator line. The title label uses
        /// StartAndExpand so it takes the width left between the hide button and the right-hand
        /// controls.
        /// </summary>
        private View LoadHomeBlockItemTemplate()
        {
            var root = new StackLayout { Orientation = StackOrientation.Vertical };
            AutomationProperties.SetIsInAccessibleTree(root, false);

            var itemContainer = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(itemContainer, false);

            var tapGesture = new TapGestureRecognizer();
            // Tapping the item passes no parameter; the view model ends any drag state it holds.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, this.CollectionBinding("ItemDragStop"));
            itemContainer.GestureRecognizers.Add(tapGesture);

            // Leave, over and drop each pass the item under the pointer, so the view model knows
            // the target of the dragged item.
            var dropGesture = new DropGestureRecognizer { AllowDrop = true };
            dropGesture.SetBinding(DropGestureRecognizer.DragLeaveCommandProperty, this.CollectionBinding("ItemDragLeave"));
            dropGesture.SetBinding(DropGestureRecognizer.DragLeaveCommandParameterProperty, new Binding("."));
            dropGesture.SetBinding(DropGestureRecognizer.DragOverCommandProperty, this.CollectionBinding("ItemDraggedOver"));
            dropGesture.SetBinding(DropGestureRecognizer.DragOverCommandParameterProperty, new Binding("."));
            dropGesture.SetBinding(DropGestureRecognizer.DropCommandProperty, this.CollectionBinding("ItemDropped"));
            dropGesture.SetBinding(DropGestureRecognizer.DropCommandParameterProperty, new Binding("."));
            itemContainer.GestureRecognizers.Add(dropGesture);

            // Drop marker above the item
            var dropMarkerUp = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(dropMarkerUp, false);
            // Shown while the item is dragged over from above: a 35-high spacer plus a 1-high line
            // mark where the drop would land.
            dropMarkerUp.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBeingDraggedOverUp"));
            var dropSpaceUp = new Grid { HeightRequest = 35 };
            dropSpaceUp.SetDynamicResource(VisualElement.StyleProperty, "Grid6_2");
            dropMarkerUp.Children.Add(dropSpaceUp);
            dropMarkerUp.Children.Add(new Line { Margin = new Thickness(0), HeightRequest = 1 });
            itemContainer.Children.Add(dropMarkerUp);

            // Item row
            var itemLabel = new Label
            {
                Padding = new Thickness(5, 0),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                StyleId = "_homeItemLabelEnabled"
            };
            AutomationProperties.SetIsInAccessibleTree(itemLabel, false);
            itemLabel.SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("400"));
            itemLabel.SetDynamicResource(VisualElement.StyleProperty, "Label6_2");
            itemLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var itemRow = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0, 10, 0, 6),
                Orientation = StackOrientation.Horizontal
            };
            AutomationProperties.SetIsInAccessibleTree(itemRow, true);
            // The screen reader names the row by the label's displayed title.
            itemRow.SetBinding(AutomationProperties.NameProperty, new Binding("Text", source: itemLabel));
            // The row's background follows the item's IsBeingDragged flag through
            // DragColorConverter.
            itemRow.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsBeingDragged", converter: this.FindConverter("DragColorConverter")));

            var dragGesture = new DragGestureRecognizer();
            // Dragging is allowed only while ShowAccessibilityButtons is false; the drag handle
            // uses the same inverted binding, so drag and the move buttons are never offered at
            // once.
            dragGesture.SetBinding(DragGestureRecognizer.CanDragProperty, this.CollectionBinding("ShowAccessibilityButtons", this.FindConverter("BoolInverter")));
            dragGesture.SetBinding(DragGestureRecognizer.DragStartingCommandProperty, this.CollectionBinding("ItemDragged"));
            dragGesture.SetBinding(DragGestureRecognizer.DragStartingCommandParameterProperty, new Binding("."));
            // Completing a drag calls ItemDragLeave without a parameter.
            dragGesture.SetBinding(DragGestureRecognizer.DropCompletedCommandProperty, this.CollectionBinding("ItemDragLeave"));
            itemRow.GestureRecognizers.Add(dragGesture);

            // Passes the item to HideHomeBlock; placed first so it sits at the left edge of the
            // row.
            var hideButton = this.CreateBlockButton("AccessibilityTextHide",
                "BRIDATOR.FENREVO.Unterwegs.Common.Resources.MinusFull.svg",
                "HideHomeBlock",
                new Thickness(15, 0, 0, 0),
                LayoutOptions.Start);
            itemRow.Children.Add(hideButton);

            itemRow.Children.Add(itemLabel);

            var moveButtons = new StackLayout { Orientation = StackOrientation.Horizontal };
            AutomationProperties.SetIsInAccessibleTree(moveButtons, false);
            // The up/down buttons appear only in accessibility mode; within it, each button can
            // still be hidden per item through bridator own flag.
            moveButtons.SetBinding(VisualElement.IsVisibleProperty, this.CollectionBinding("ShowAccessibilityButtons"));

            var moveUpButton = this.CreateBlockButton("AccessibilityTextMoveUp",
                "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ChevronUpSmall.svg",
                "MoveBlockUp",
                new Thickness(0, 0, 20, 0),
                LayoutOptions.End);
            // Within accessibility mode, each item can still hide this button through
            // ShowMoveUpBotton.
            moveUpButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowMoveUpBotton"));
            moveUpButton.SetDynamicResource(VisualElement.StyleProperty, "CustomImage6_2");
            moveButtons.Children.Add(moveUpButton);

            var moveDownButton = this.CreateBlockButton("AccessibilityTextMoveDown",
                "BRIDATOR.FENREVO.Unterwegs.Common.Resources.ChevronDownSmall.svg",
                "MoveBlockDown",
                new Thickness(0, 0, 20, 0),
                LayoutOptions.End);
            moveDownButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowMoveDownBotton"));
            moveDownButton.SetDynamicResource(VisualElement.StyleProperty, "CustomImage6_2");
            moveButtons.Children.Add(moveDownButton);

            itemRow.Children.Add(moveButtons);

            var dragHandle = new CustomImage
            {
                Margin = new Thickness(0, 0, 20, 0),
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            AutomationProperties.SetIsInAccessibleTree(dragHandle, false);
            dragHandle.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Hamburger.svg");
            dragHandle.SetBinding(VisualElement.IsVisibleProperty, this.CollectionBinding("ShowAccessibilityButtons", this.FindConverter("BoolInverter")));
            dragHandle.SetDynamicResource(VisualElement.StyleProperty, "CustomImage6_2");
            itemRow.Children.Add(dragHandle);

            itemContainer.Children.Add(itemRow);

            // Drop marker below the item
            var dropMarkerDown = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(dropMarkerDown, false);
            dropMarkerDown.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBeingDraggedOverDown"));
            var lineDown = new Line { Margin = new Thickness(0), HeightRequest = 1 };
            AutomationProperties.SetIsInAccessibleTree(lineDown, false);
            dropMarkerDown.Children.Add(lineDown);
            var dropSpaceDown = new Grid { HeightRequest = 35 };
            AutomationProperties.SetIsInAccessibleTree(dropSpaceDown, false);
            dropSpaceDown.SetDynamicResource(VisualElement.StyleProperty, "Grid6_2");
            dropMarkerDown.Children.Add(dropSpaceDown);
            itemContainer.Children.Add(dropMarkerDown);

            root.Children.Add(itemContainer);

            var separator = new Line { Margin = new Thickness(0), HeightRequest = 1 };
            AutomationProperties.SetIsInAccessibleTree(separator, false);
            root.Children.Add(separator);

            return root;
        }

        /// <summary>
        /// Builds a 20-high tappable icon. namePath is a path on the item giving the accessible
        /// name, while commandPath names a command on the view model; the tap passes the item as
        /// parameter.
        /// </summary>
        private CustomImage CreateBlockButton(string namePath, string iconSource, string commandPath, Thickness margin, LayoutOptions horizontalOptions)
        {
            var image = new CustomImage
            {
                Margin = margin,
                HeightRequest = 20,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
            // Help text comes from the translated AccessibilityButton key.
            image.SetBinding(AutomationProperties.HelpTextProperty, new TranslateExtension { Text = "AccessibilityButton" }.ProvideValue(null));
            AutomationProperties.SetIsInAccessibleTree(image, true);
            image.SetBinding(AutomationProperties.NameProperty, new Binding(namePath));
            image.SetValue(CustomImage.IconSourceProperty, iconSource);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, this.CollectionBinding(commandPath));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            image.GestureRecognizers.Add(tapGesture);

            return image;
        }

        /// <summary>
        /// Prefixes the path so it is read from CollectionShown's BindingContext; for example
        /// "HideHomeBlock" becomes "BindingContext.HideHomeBlock" with CollectionShown as source.
        /// Without the fixed source the path would resolve against the row's item.
        /// </summary>
        private Binding CollectionBinding(string path, IValueConverter converter = null)
        {
            return new Binding("BindingContext." + path, converter: converter, source: this.CollectionShown);
        }

        /// <summary>
        /// Hidden-block row: a show button and the title, followed by a separator, with no drag,
        /// drop or reorder controls.
        /// </summary>
        private object LoadDisabledHomeItemTemplate()
        {
            var container = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };
            AutomationProperties.SetIsInAccessibleTree(container, false);

            var row = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 6),
                Orientation = StackOrientation.Horizontal
            };
            // Only the row is exposed to screen readers, so a hidden block is announced once under bridator
            // title instead of once per child view.
            AutomationProperties.SetIsInAccessibleTree(row, true);

            var label = new Label
            {
                StyleId = "_homeItemLabelDisabled",
                Padding = new Thickness(5, 0),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("400"),
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            AutomationProperties.SetIsInAccessibleTree(label, false);
            label.SetDynamicResource(VisualElement.StyleProperty, "Label6_2");
            label.SetBinding(Label.TextProperty, new Binding("Title"));

            // Names the row by the title text shown in the label.
            row.SetBinding(AutomationProperties.NameProperty, new Binding("Text", source: label));

            var showImage = new CustomImage
            {
                Margin = new Thickness(15, 0, 0, 0),
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            showImage.SetBinding(AutomationProperties.HelpTextProperty, new TranslateExtension { Text = "AccessibilityButton" }.ProvideValue(null));
            AutomationProperties.SetIsInAccessibleTree(showImage, true);
            showImage.SetBinding(AutomationProperties.NameProperty, new Binding("AccessibilityTextShow"));
            // The plus icon passes the item to ShowHomeBlock on CollectionHidden's BindingContext.
            showImage.SetValue(CustomImage.IconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Plus-full.svg");

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowHomeBlock", source: CollectionHidden));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            showImage.GestureRecognizers.Add(tapGesture);

            row.Children.Add(showImage);
            row.Children.Add(label);
            container.Children.Add(row);

            var separator = new Line
            {
                Margin = new Thickness(0),
                HeightRequest = 1d
            };
            AutomationProperties.SetIsInAccessibleTree(separator, false);
            container.Children.Add(separator);

            return container;
        }

        /// <summary>
        /// Looks in the page's Resources first, then in the application's. A key found on the page
        /// whose value is not an IValueConverter yields null without checking the application; a
        /// key found in neither also yields null.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (this.Resources.TryGetValue(key, out var resource))
            {
                return resource as IValueConverter;
            }

            object appResource = null;
            // If Application.Current or its Resources is null, the call is skipped and appResource
            // stays null.
            Application.Current?.Resources?.TryGetValue(key, out appResource);
            return appResource as IValueConverter;
        }
        #endregion
    }
}
