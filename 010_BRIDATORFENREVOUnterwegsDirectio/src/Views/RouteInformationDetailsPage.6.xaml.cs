using BRIDATOR.FENREVO.Unterwegs.Common.Controls;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes;
using BRIDATOR.FENREVO.Unterwegs.Common.Themes.Extensions;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.DirectionModule.Views
{
	public partial class RouteInformationDetailsPage : BRIDATOR.FENREVO.Unterwegs.Common.Views.BaseContentPage {

		private sealed partial class LoadingErrorTemplate {
			/// <summary>
			/// Builds the card shown when route loading fails, a warning-styled MessageCard whose
			/// content is a message label above a retry button. A new tree is created on each call,
			/// so instances are never shared between uses of the template.
			/// </summary>
			internal object LoadDataTemplate() {
				var messageCard = new MessageCard();
				messageCard.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(16, 24));
				messageCard.SetDynamicResource(VisualElement.StyleProperty, "MessageCardWarning");

				var stackLayout = new StackLayout();
				stackLayout.SetValue(StackLayout.SpacingProperty, 8d);

				var label = new Label();
				// ProvideValue(null) works here because the binding is requested without a XAML
				// service provider, so the translated text stays bound rather than being copied
				// once.
				label.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "RoutesLoadingErrorText" }).ProvideValue(null));
				label.SetDynamicResource(VisualElement.StyleProperty, "TELRARABodyLRegular");
				var themeColorBinding = new ThemeColorBindingExtension
				{
					ThemeColor = (ThemeColor)Application.Current.Resources["SurfacesOnSurfacesMediumContrast"]
				};
				label.SetBinding(Label.TextColorProperty, ((IMarkupExtension<BindingBase>)themeColorBinding).ProvideValue(null));
				stackLayout.Children.Add(label);

				var button = new TelraraButton();
				button.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
				button.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
				button.SetValue(TelraraButton.DisableHorizontalPaddingProperty, true);
				button.SetDynamicResource(VisualElement.StyleProperty, "TelraraButtonAAOrangeText");
				button.SetValue(TelraraButton.LeadingIconSourceProperty, "BRIDATOR.FENREVO.Unterwegs.Common.Resources.Loading.svg");
				button.SetBinding(TelraraButton.TextProperty, ((IMarkupExtension<BindingBase>)new TranslateExtension { Text = "LoadingButtonText" }).ProvideValue(null));
				// TemplateBinding resolves against the templated parent, so the retry goes to the
				// page's RefreshCommand rather than to the card's own context.
				button.SetBinding(TelraraButton.CommandProperty, new TemplateBinding("BindingContext.RefreshCommand"));
				stackLayout.Children.Add(button);

				messageCard.SetValue(MessageCard.CardContentProperty, stackLayout);
				return messageCard;
			}
		}
	}
}
