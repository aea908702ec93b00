/*
 * Shows a news item (title, teaser, optional image and a link button) as a Xamarin.Forms view
 * whose values live in bindable properties. Each wrapper setter skips equal values, stores the new
 * one, then raises a change that OnPropertyChanged copies onto the named children from XAML.
 * BindableObject.SetValue also raises the change itself when the value differs, so bindings that
 * bypass the wrappers still update the children.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class NewsControl : ContentView
	{
		public static readonly BindableProperty TeaserProperty = BindableProperty.Create("Teaser", typeof(string), typeof(NewsControl));

		public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(NewsControl));

		public static readonly BindableProperty UrlCommandProperty = BindableProperty.Create("UrlCommand", typeof(ICommand), typeof(NewsControl));

		public static readonly BindableProperty UrlImageProperty = BindableProperty.Create("UrlImage", typeof(string), typeof(NewsControl));

		public static readonly BindableProperty UrlLinkProperty = BindableProperty.Create("UrlLink", typeof(string), typeof(NewsControl));

		public static readonly BindableProperty UrlTextProperty = BindableProperty.Create("UrlText", typeof(string), typeof(NewsControl));

		/// <summary>
		/// InitializeComponent creates TitleLabel, TeaserLabel, Image and LinkButton, which
		/// OnPropertyChanged writes to.
		/// </summary>
		public NewsControl() => InitializeComponent();

		public string Teaser
		{
			get => (string)GetValue(TeaserProperty);
			set
			{
				// Ordinal comparison treats two nulls as equal, so clearing an already-null teaser
				// raises nothing.
				if (string.Equals(Teaser, value, StringComparison.Ordinal)) return;
				SetValue(TeaserProperty, value);
				OnPropertyChanged(nameof(Teaser));
			}
		}

		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set
			{
				if (string.Equals(Title, value, StringComparison.Ordinal)) return;
				SetValue(TitleProperty, value);
				OnPropertyChanged(nameof(Title));
			}
		}

		public ICommand UrlCommand
		{
			get => (ICommand)GetValue(UrlCommandProperty);
			set
			{
				// The static object.Equals handles null on either side and compares commands by
				// their own Equals, which is reference equality unless the command type overrides
				// it.
				if (Equals(UrlCommand, value)) return;
				SetValue(UrlCommandProperty, value);
				OnPropertyChanged(nameof(UrlCommand));
			}
		}

		public string UrlImage
		{
			get => (string)GetValue(UrlImageProperty);
			set
			{
				if (string.Equals(UrlImage, value, StringComparison.Ordinal)) return;
				SetValue(UrlImageProperty, value);
				OnPropertyChanged(nameof(UrlImage));
			}
		}

		public string UrlLink
		{
			get => (string)GetValue(UrlLinkProperty);
			set
			{
				if (string.Equals(UrlLink, value, StringComparison.Ordinal)) return;
				SetValue(UrlLinkProperty, value);
				OnPropertyChanged(nameof(UrlLink));
			}
		}

		public string UrlText
		{
			get => (string)GetValue(UrlTextProperty);
			set
			{
				if (string.Equals(UrlText, value, StringComparison.Ordinal)) return;
				SetValue(UrlTextProperty, value);
				OnPropertyChanged(nameof(UrlText));
			}
		}

		/// <summary>
		/// Copies each changed bindable property onto bridator child view; the link button runs
		/// UrlCommand with UrlLink as bridator parameter. Matching is by PropertyName, so the name
		/// strings in Create must match the property names.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			// Names outside these six, such as inherited view properties, only reach the base
			// handler.
			if (propertyName == TitleProperty.PropertyName) TitleLabel.Text = Title;
			else if (propertyName == TeaserProperty.PropertyName) TeaserLabel.Text = Teaser;
			else if (propertyName == UrlCommandProperty.PropertyName) LinkButton.Command = UrlCommand;
			else if (propertyName == UrlImageProperty.PropertyName)
			{
				// Null, empty or whitespace-only text clears the source, while any other text must
				// be an absolute URI, because a relative string such as "img.png" makes the Uri
				// constructor throw.
				Image.Source = string.IsNullOrWhiteSpace(UrlImage) ? null : new UriImageSource {Uri = new Uri(UrlImage)};
				// Hiding the image when there is no URL lets the view drop the image's space, for
				// example with UrlImage set to "   ".
				Image.IsVisible = !string.IsNullOrWhiteSpace(UrlImage);
			}
			else if (propertyName == UrlLinkProperty.PropertyName) LinkButton.CommandParameter = UrlLink;
			else if (propertyName == UrlTextProperty.PropertyName) LinkButton.Text = UrlText;
		}
	}
}
