using System;
using System.Collections;
using Xamarin.Forms;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Controls
{
    /// <summary>
    /// Traffic information box: icon, caption, description and announcement; a tap runs
    /// <see cref="Command"/> with <see cref="CommandParameter"/>.
    /// </summary>
    public class InformationBox : TappableIconView
    {
        public static readonly BindableProperty CaptionTextProperty = BindableProperty.Create(nameof(CaptionText), typeof(string), typeof(InformationBox));

        public static readonly BindableProperty CaptionDescriptionTextProperty = BindableProperty.Create(nameof(CaptionDescriptionText), typeof(string), typeof(InformationBox));

        public static readonly BindableProperty DescriptionTextProperty = BindableProperty.Create(nameof(DescriptionText), typeof(string), typeof(InformationBox));

        public static readonly BindableProperty ViewingDirectionTextProperty = BindableProperty.Create(nameof(ViewingDirectionText), typeof(string), typeof(InformationBox));

        public static readonly BindableProperty AnnouncementTextProperty = BindableProperty.Create(nameof(AnnouncementText), typeof(string), typeof(InformationBox));

        public static readonly BindableProperty AnnouncementIconProperty = BindableProperty.Create(nameof(AnnouncementIcon), typeof(string), typeof(InformationBox));

        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(InformationBox), true);

        /// <summary>
        /// The caption text.
        /// </summary>
        public string CaptionText
        {
            get => (string)GetValue(CaptionTextProperty);
            set => SetValue(CaptionTextProperty, value);
        }

        /// <summary>
        /// The caption description text.
        /// </summary>
        public string CaptionDescriptionText
        {
            get => (string)GetValue(CaptionDescriptionTextProperty);
            set => SetValue(CaptionDescriptionTextProperty, value);
        }

        /// <summary>
        /// The description text.
        /// </summary>
        public string DescriptionText
        {
            get => (string)GetValue(DescriptionTextProperty);
            set => SetValue(DescriptionTextProperty, value);
        }

        /// <summary>
        /// The viewing direction text.
        /// </summary>
        public string ViewingDirectionText
        {
            get => (string)GetValue(ViewingDirectionTextProperty);
            set => SetValue(ViewingDirectionTextProperty, value);
        }

        /// <summary>
        /// The announcement text.
        /// </summary>
        public string AnnouncementText
        {
            get => (string)GetValue(AnnouncementTextProperty);
            set => SetValue(AnnouncementTextProperty, value);
        }

        /// <summary>
        /// The announcement icon.
        /// </summary>
        public string AnnouncementIcon
        {
            get => (string)GetValue(AnnouncementIconProperty);
            set => SetValue(AnnouncementIconProperty, value);
        }

        /// <summary>
        /// The has border.
        /// </summary>
        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set => SetValue(HasBorderProperty, value);
        }

        /// <summary>
        /// Builds the icon and the text lines.
        /// </summary>
        public InformationBox()
        {
            var icon = new CustomImage { WidthRequest = 32, HeightRequest = 32 };
            icon.SetBinding(CustomImage.IconSourceProperty, new Binding(nameof(IconSource), source: this));
            var caption = new Label();
            caption.SetBinding(Label.TextProperty, new Binding(nameof(CaptionText), source: this));
            var captionDescription = new Label();
            captionDescription.SetBinding(Label.TextProperty, new Binding(nameof(CaptionDescriptionText), source: this));
            var description = new Label();
            description.SetBinding(Label.TextProperty, new Binding(nameof(DescriptionText), source: this));
            var viewingDirection = new Label();
            viewingDirection.SetBinding(Label.TextProperty, new Binding(nameof(ViewingDirectionText), source: this));
            var announcement = new Label();
            announcement.SetBinding(Label.TextProperty, new Binding(nameof(AnnouncementText), source: this));
            Content = new StackLayout { Children = { icon, caption, captionDescription, description, viewingDirection, announcement } };
        }
    }
}
